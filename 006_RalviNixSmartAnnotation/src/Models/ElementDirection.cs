/*
 * The bit flags 2, 4 and 8 combine; RiserDropper|Normal is 6, and 0 means no flag is set.
 */
using System;
using System.ComponentModel;

namespace RalviNix.SmartAnnotation.Models
{
    [Flags]
    public enum ElementDirection
    {
        [Description("Vertical")]
        RiserDropper = 2,
        [Description("Horizontal")]
        Normal = 4,
        [Description("Offset")]
        Offset = 8
    }
}
