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
    }
}
