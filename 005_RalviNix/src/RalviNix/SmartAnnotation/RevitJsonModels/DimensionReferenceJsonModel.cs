/*
 * Names a dimension reference by element category and placement, both kept as plain strings.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public class DimensionReferenceJsonModel
    {
        public string ElementCategory { get; set; }
        public string ReferencePlacement { get; set; }
    }
}
