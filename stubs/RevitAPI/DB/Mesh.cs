// Stand-in for Revit's Autodesk.Revit.DB.Mesh: a triangulated mesh.
namespace Autodesk.Revit.DB
{
    public class Mesh : GeometryObject
    {
        public IList<XYZ> Vertices { get; set; } = new List<XYZ>();

        public int NumTriangles => Vertices.Count / 3;
    }
}
