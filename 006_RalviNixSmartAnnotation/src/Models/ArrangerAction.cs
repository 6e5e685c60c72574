using System.ComponentModel;

namespace RalviNix.SmartAnnotation.Models
{
    /// <summary>
    /// What the cloud arrangement does for one view (legacy view selection window).
    /// </summary>
    public enum ArrangerAction
    {
        [Description("")]
        Initial,
        [Description("Update")]
        Update,
        [Description("Arrange only new tags")]
        ArrangeOnlyNewTags,
        [Description("Arrange existing and new tags")]
        ArrangeBothExistingAndNewTags,
    }
}
