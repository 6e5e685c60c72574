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

        public override double Length => Radius * (EndParameter - StartParameter);

        /// <summary>
        /// Unlike Revit, which rejects a non-positive radius or axes that are not unit length and
        /// orthogonal, this stub normalises the axes and checks nothing.
        /// </summary>
        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis) =>
            new Arc(center, radius, startAngle, endAngle, xAxis, yAxis);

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
