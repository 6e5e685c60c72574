// Stand-in for Revit's Autodesk.Revit.DB.Face: a face with its edge loops and an optional plane.
namespace Autodesk.Revit.DB
{
    public class Face : GeometryObject
    {
        public Reference Reference { get; set; }
        public double Area { get; set; }
        public IList<CurveLoop> EdgeLoops { get; } = new List<CurveLoop>();

        public IList<CurveLoop> GetEdgesAsCurveLoops() => EdgeLoops;
    }
}
