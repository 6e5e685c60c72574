// Stand-in for Revit's Autodesk.Revit.DB.FaceArray.
namespace Autodesk.Revit.DB
{
    public class FaceArray : List<Face>
    {
        public int Size => Count;
        public bool IsEmpty => Count == 0;
    }
}
