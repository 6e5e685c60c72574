// Stand-in for Revit's Autodesk.Revit.DB.Wall: a wall.
namespace Autodesk.Revit.DB
{
    public class Wall : HostObject
    {
        public double Width { get; set; }
        public WallType WallType { get; set; }

        public XYZ Orientation { get; set; } = XYZ.BasisY;
    }
}
