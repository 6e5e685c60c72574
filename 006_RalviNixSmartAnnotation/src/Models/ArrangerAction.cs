using System.ComponentModel;

namespace RalviNix.SmartAnnotation.Models
{
    /// <summary>
    /// What the cloud arrangement does with a view's tags; Initial means no action is chosen yet.
    /// </summary>
    public enum ArrangerAction
    {
        [Description("Select an action")] Initial,
        [Description("Arrange new tags")] ArrangeOnlyNewTags,
        [Description("Arrange new and existing tags")] ArrangeBothExistingAndNewTags,
        [Description("Update arranged tags")] Update
    }
}
