// Stand-in for Revit's Autodesk.Revit.DB.Arc: a circular arc, parameter = angle in radians from XDirection.
namespace Autodesk.Revit.DB
{
    public class Arc : Curve
    {
        private Arc(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            Center = center;
            Radius = radius;
            XDirection = xAxis.Normalize();
            YDirection = yAxis.Normalize();
            StartParameter = startAngle;
            EndParameter = endAngle;
        }

        public XYZ Center { get; }
        public double Radius { get; }
        public XYZ XDirection { get; }
        public XYZ YDirection { get; }
        public XYZ Normal => XDirection.CrossProduct(YDirection);

        public override double Length => Radius * (EndParameter - StartParameter);

        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis) =>
            new Arc(center, radius, startAngle, endAngle, xAxis, yAxis);

        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            var a = end0;
            var b = pointOnArc;
            var c = end1;
            var ab = b.Subtract(a);
            var ac = c.Subtract(a);
            var normal = ab.CrossProduct(ac);
            var center = a.Add(normal.CrossProduct(ab).Multiply(ac.DotProduct(ac))
                    .Add(ac.CrossProduct(normal).Multiply(ab.DotProduct(ab)))
                    .Divide(2 * normal.DotProduct(normal)));
            var radius = center.DistanceTo(a);
            var xAxis = a.Subtract(center).Normalize();
            var yAxis = normal.Normalize().CrossProduct(xAxis);
            double AngleOf(XYZ p)
            {
                var v = p.Subtract(center);
                var angle = Math.Atan2(v.DotProduct(yAxis), v.DotProduct(xAxis));
                return angle < 0 ? angle + 2 * Math.PI : angle;
            }
            return new Arc(center, radius, 0, AngleOf(c), xAxis, yAxis);
        }

        public override XYZ PointAt(double rawParameter) => Center
            .Add(XDirection.Multiply(Radius * Math.Cos(rawParameter)))
            .Add(YDirection.Multiply(Radius * Math.Sin(rawParameter)));

        public override XYZ TangentAt(double rawParameter) => XDirection.Multiply(-Math.Sin(rawParameter))
            .Add(YDirection.Multiply(Math.Cos(rawParameter)));

        public override Curve CreateTransformed(Transform transform) => new Arc(transform.OfPoint(Center), Radius,
            StartParameter, EndParameter, transform.OfVector(XDirection), transform.OfVector(YDirection));

        public override Curve CreateReversed() => new Arc(Center, Radius, -EndParameter, -StartParameter, XDirection, YDirection.Negate());
    }
}
