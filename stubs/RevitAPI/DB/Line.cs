// Stand-in for Revit's Autodesk.Revit.DB.Line: a bound or unbound straight line, parameter = distance from Origin.
namespace Autodesk.Revit.DB
{
    public class Line : Curve
    {
        private Line(XYZ origin, XYZ direction, double start, double end, bool bound)
        {
            Origin = origin;
            Direction = direction;
            StartParameter = start;
            EndParameter = end;
            IsBound = bound;
        }

        public XYZ Origin { get; }
        public XYZ Direction { get; }

        public override double Length => IsBound ? EndParameter - StartParameter : double.PositiveInfinity;

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            var length = endpoint1.DistanceTo(endpoint2);
            // Revit rejects lines shorter than its short-curve tolerance of about 0.00256 ft; this
            // stub rejects only lengths under 1e-9, so it accepts much shorter lines.
            if (length < 1e-9)
                throw new Autodesk.Revit.Exceptions.ArgumentsInconsistentException("Curve length is too small for Revit's tolerance.");
            return new Line(endpoint1, endpoint2.Subtract(endpoint1).Normalize(), 0, length, true);
        }

        public static Line CreateUnbound(XYZ origin, XYZ direction) =>
            new Line(origin, direction.Normalize(), double.NegativeInfinity, double.PositiveInfinity, false);

        public override XYZ PointAt(double rawParameter) => Origin.Add(Direction.Multiply(rawParameter));

        public override XYZ TangentAt(double rawParameter) => Direction;

        public override IntersectionResult Project(XYZ point)
        {
            var t = point.Subtract(Origin).DotProduct(Direction);
            if (IsBound)
                t = Math.Max(StartParameter, Math.Min(EndParameter, t));
            var projected = PointAt(t);
            return new IntersectionResult(projected, t, projected.DistanceTo(point));
        }

        public override bool IsInside(double parameter) => !IsBound || base.IsInside(parameter);

        public override Curve CreateTransformed(Transform transform) => IsBound
            ? CreateBound(transform.OfPoint(GetEndPoint(0)), transform.OfPoint(GetEndPoint(1)))
            : CreateUnbound(transform.OfPoint(Origin), transform.OfVector(Direction));

        public override Curve CreateReversed() => IsBound
            ? CreateBound(GetEndPoint(1), GetEndPoint(0))
            : CreateUnbound(Origin, Direction.Negate());
    }
}
