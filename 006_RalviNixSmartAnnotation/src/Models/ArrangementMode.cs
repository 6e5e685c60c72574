/*
 * OnlyNewTags is 0 and AllTags is 1; Description attributes supply the display text.
 */
using System.ComponentModel;

namespace RalviNix.SmartAnnotation.Models
{
    public enum ArrangementMode
    {
        [Description("New annotations")]
        OnlyNewTags,
        [Description("All annotations")]
        AllTags,
    }
}
