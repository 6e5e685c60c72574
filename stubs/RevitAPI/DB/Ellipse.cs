// Stand-in for Revit's Autodesk.Revit.DB.Ellipse: an ellipse (evaluated through its two radii).
namespace Autodesk.Revit.DB
{
    public class Ellipse : Curve
    {
        public Ellipse(XYZ center, double radiusX, double radiusY, XYZ xDirection, XYZ yDirection, double startParameter, double endParameter)
        {
            Center = center;
            RadiusX = radiusX;
            RadiusY = radiusY;
            XDirection = xDirection.Normalize();
            YDirection = yDirection.Normalize();
            StartParameter = startParameter;
            EndParameter = endParameter;
        }
        public XYZ Center { get; }
        public double RadiusX { get; }
        public double RadiusY { get; }
        public XYZ XDirection { get; }
        public XYZ YDirection { get; }
        /// <summary>
        /// This sums chord lengths between tessellated points, so it is an approximation; Revit
        /// returns the curve's exact length.
        /// </summary>
        public override double Length => Tessellate().Zip(Tessellate().Skip(1), (a, b) => a.DistanceTo(b)).Sum();
        public override XYZ PointAt(double t) => Center + XDirection * (RadiusX * Math.Cos(t)) + YDirection * (RadiusY * Math.Sin(t));
        public override XYZ TangentAt(double t) => (XDirection * (-RadiusX * Math.Sin(t)) + YDirection * (RadiusY * Math.Cos(t))).Normalize();
        public override Curve CreateTransformed(Transform transform) => new Ellipse(transform.OfPoint(Center), RadiusX, RadiusY, transform.OfVector(XDirection), transform.OfVector(YDirection), StartParameter, EndParameter);
        public override Curve CreateReversed() => new Ellipse(Center, RadiusX, RadiusY, XDirection, YDirection.Negate(), -EndParameter, -StartParameter);
    }
}
