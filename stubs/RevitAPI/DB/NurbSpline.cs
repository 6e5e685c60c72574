// Stand-in for Revit's Autodesk.Revit.DB.NurbSpline: a spline by control points, knots and degree.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class NurbSpline : HermiteSpline
    {
        private NurbSpline(IList<XYZ> controlPoints) : base(controlPoints) { }

        public IList<XYZ> CtrlPoints => ControlPoints;
        public int Degree { get; private set; }
        public IList<double> Knots { get; private set; }

        /// <summary>The Hermite points taken as control points, with a clamped uniform knot vector.</summary>
        public static NurbSpline Create(HermiteSpline hermiteSpline)
        {
            var points = hermiteSpline.ControlPoints.ToList();
            var degree = System.Math.Max(1, System.Math.Min(3, points.Count - 1));
            var inner = points.Count - degree - 1;
            var knots = Enumerable.Repeat(0d, degree + 1)
                .Concat(Enumerable.Range(1, System.Math.Max(0, inner)).Select(i => (double)i / (inner + 1)))
                .Concat(Enumerable.Repeat(1d, degree + 1)).ToList();
            return new NurbSpline(points) { Degree = degree, Knots = knots };
        }
    }
}
