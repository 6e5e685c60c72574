/*
 * These are flags: None 0, Below 1, Above 2, so Below|Above is 3.
 */
using System;

namespace RalviNix.SmartAnnotation.Services
{
    [Flags]
    public enum ReferenceLocation
    {
        None,

        Below = 0x01,

        Above = 0x02,
    }
}
