/*
 * These are bit flags, so Continues|HomeRun is 3; Description supplies the display text.
 */
using System;
using System.ComponentModel;

namespace RalviNix.SmartAnnotation.Models
{
    [Flags]
    public enum WireShape
    {
        [Description("Continues")]
        Continues = 1,
        [Description("Home Run")]
        HomeRun = 2
    }
}
