/*
 * These are bit flags, so setting both gives 3, and no member is named for 0.
 */
using System;

namespace RalviNix.SmartAnnotation.Models
{
    [Flags]
    public enum RemoveNullTagOption
    {
        RemoveNullTags = 0x0001,
        RemoveZeroTags = 0x0002
    }
}
