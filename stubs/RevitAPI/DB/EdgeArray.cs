// Stand-in for Revit's Autodesk.Revit.DB.EdgeArray.
namespace Autodesk.Revit.DB
{
    public class EdgeArray : List<Edge>
    {
        public int Size => Count;
        public bool IsEmpty => Count == 0;
    }
}
