// Stand-in for Revit's Autodesk.Revit.DB.LocationPoint: the location of a point element.
namespace Autodesk.Revit.DB
{
    public class LocationPoint : Location
    {
        public LocationPoint(XYZ point)
        {
            Point = point;
        }

        public XYZ Point { get; set; }
        public double Rotation { get; set; }

        /// <summary>Turns the element about a vertical axis (the stand-in keeps the angle only).</summary>
        public bool Rotate(Line axis, double angle)
        {
            Rotation += angle;
            return true;
        }
    }
}
