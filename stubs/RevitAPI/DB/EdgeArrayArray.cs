// Stand-in for Revit's Autodesk.Revit.DB.EdgeArrayArray: the edge loops of a face.
namespace Autodesk.Revit.DB
{
    public class EdgeArrayArray : List<EdgeArray>
    {
        public int Size => Count;
        public bool IsEmpty => Count == 0;
    }
}
