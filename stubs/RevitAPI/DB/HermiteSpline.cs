// Stand-in for Revit's Autodesk.Revit.DB.HermiteSpline: a spline through control points, evaluated as a polyline.
namespace Autodesk.Revit.DB
{
    public class HermiteSpline : Curve
    {
        public HermiteSpline(IList<XYZ> controlPoints)
        {
            ControlPoints = controlPoints;
            EndParameter = Math.Max(1, controlPoints.Count - 1);
        }

        public IList<XYZ> ControlPoints { get; }

        public override double Length => Enumerable.Range(1, ControlPoints.Count - 1)
            .Sum(i => ControlPoints[i - 1].DistanceTo(ControlPoints[i]));

        public override XYZ PointAt(double rawParameter)
        {
            var i = Math.Max(0, Math.Min(ControlPoints.Count - 2, (int)Math.Floor(rawParameter)));
            var f = rawParameter - i;
            // Straight pieces between control points here; Revit's spline curves smoothly through
            // them.
            return ControlPoints[i].Add(ControlPoints[i + 1].Subtract(ControlPoints[i]).Multiply(f));
        }

        public override XYZ TangentAt(double rawParameter)
        {
            var i = Math.Max(0, Math.Min(ControlPoints.Count - 2, (int)Math.Floor(rawParameter)));
            return ControlPoints[i + 1].Subtract(ControlPoints[i]).Normalize();
        }

        public override IList<XYZ> Tessellate() => ControlPoints.ToList();

        public override Curve CreateTransformed(Transform transform) =>
            new HermiteSpline(ControlPoints.Select(transform.OfPoint).ToList());

        public override Curve CreateReversed() => new HermiteSpline(ControlPoints.Reverse().ToList());
    }
}
