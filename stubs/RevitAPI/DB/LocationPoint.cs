// Stand-in for Revit's Autodesk.Revit.DB.LocationPoint: an element placed at a point.
namespace Autodesk.Revit.DB
{
    public class LocationPoint : Location
    {
        public LocationPoint(XYZ point, double rotation = 0)
        {
            Point = point;
            Rotation = rotation;
        }
        
        public XYZ Point { get; set; }
        public double Rotation { get; set; }
        public override bool Move(XYZ translation)
        {
            Point = Point.Add(translation);
            return true;
        }

        /// <summary>Turns the element about a vertical axis (the stand-in keeps the angle only).</summary>
        public bool Rotate(Line axis, double angle)
        {
            Rotation += angle;
            return true;
        }
    }
}
