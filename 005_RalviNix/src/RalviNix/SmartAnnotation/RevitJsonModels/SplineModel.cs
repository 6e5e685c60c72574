/*
 * Describes a spline by control points, knot values and an integer degree; nothing here checks
 * that the three agree.
 */
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public class SplineModel
    {
        public List<XYZModel> ControlPoints { get; set; }
        public List<double> Knots { get; set; }
        public int Degree { get; set; }
    }
}
