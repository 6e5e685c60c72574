/*
 * One line segment between a start point and an end point, with a line width.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public class LineSegmentModel
    {
        public XYZModel StartPoint { get; set; }
        public XYZModel EndPoint { get; set; }
        public double LineWidth { get; set; }
    }
}
