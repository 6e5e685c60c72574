/*
 * Coordinate frame with three basis vectors and an origin, all null until set.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels;

public class TransformModel
{
    public XYZModel BasisX { get; set; }
    public XYZModel BasisY { get; set; }
    public XYZModel BasisZ { get; set; }
    public XYZModel Origin { get; set; }
}
