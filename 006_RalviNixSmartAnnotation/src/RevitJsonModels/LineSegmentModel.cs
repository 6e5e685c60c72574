/*
 * Segment from a start point to an end point, with a line width as a double.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels;

public class LineSegmentModel
{
    public XYZModel StartPoint { get; set; }
    public XYZModel EndPoint { get; set; }
    public double LineWidth { get; set; }
}
