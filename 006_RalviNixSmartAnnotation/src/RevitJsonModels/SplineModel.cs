/*
 * Spline given by control points, a knot list and an integer degree, with no checks on their
 * counts.
 */
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.RevitJsonModels;

public class SplineModel
{
    public List<XYZModel> ControlPoints { get; set; }
    public List<double> Knots { get; set; }
    public int Degree { get; set; }
}
