/*
 * Identifies a dimension style by an integer id and a title, and gives its bounding box height as
 * a double.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public class DimensionStyleJsonModel
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public double BoundingBoxHeight { get; set; }
    }
}
