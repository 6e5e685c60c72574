// Stand-in for Revit's Autodesk.Revit.DB.Electrical.Wire: a wire through vertices.
namespace Autodesk.Revit.DB.Electrical
{
    public class Wire : Autodesk.Revit.DB.MEPCurve
    {
        public List<Autodesk.Revit.DB.XYZ> Vertices { get; } = new List<Autodesk.Revit.DB.XYZ>();
        public int NumberOfVertices => Vertices.Count;
        public Autodesk.Revit.DB.XYZ GetVertex(int index) => Vertices[index];
    }
}
