// Stand-in for Revit's Autodesk.Revit.DB.Point: a point geometry object.
namespace Autodesk.Revit.DB
{
    public class Point : GeometryObject
    {
        public Point(XYZ coord)
        {
            Coord = coord;
        }
        public XYZ Coord { get; }
        public static Point Create(XYZ coord) => new Point(coord);

        public Reference Reference { get; set; }
    }
}
