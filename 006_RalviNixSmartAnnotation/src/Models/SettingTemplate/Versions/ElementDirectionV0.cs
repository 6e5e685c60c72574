/*
 * Shares bits 2 and 4 with ElementDirection; Riser (1) and None have no counterpart there.
 */
using System.ComponentModel;
using System;

namespace RalviNix.SmartAnnotation.Models.SettingTemplate.Versions
{
    [Flags]
    public enum ElementDirectionV0
    {
        None = 0,
        Riser = 1,
        [Description("Vertical")]
        RiserDropper = 2,
        [Description("Horizontal")]
        Normal = 4        
    }
}
