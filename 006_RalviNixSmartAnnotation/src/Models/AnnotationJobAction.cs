/*
 * Job actions are numbered 0 to 5 in declaration order; each Description attribute holds the
 * display text, e.g. TagAll shows as "Tag All".
 */
using System.ComponentModel;

namespace RalviNix.SmartAnnotation.Models
{
    public enum AnnotationJobAction
    {
        [Description("Tag and arrange")] TagAndArrange,
        [Description("Tag All")] TagAll,
        [Description("Arrange Tags")] Arrange,
        [Description("Dimension and arrange")] DimensionAndArrange,
        [Description("Draw shapes lines")] DebugeShapes,
        [Description("Tag all, ignoring existing tags")] TagAllIgnoreExistingTags
    }
}
