// Stand-in for Revit's Autodesk.Revit.DB.PolyLine: a polyline.
namespace Autodesk.Revit.DB
{
    public class PolyLine : GeometryObject
    {
        public PolyLine(IList<XYZ> coordinates)
        {
            Coordinates = coordinates;
        }
        public IList<XYZ> Coordinates { get; }
        public IList<XYZ> GetCoordinates() => Coordinates;
    }
}
