// Stand-in for Revit's Autodesk.Revit.DB.DimensionSegmentArray: the segments of a dimension.
namespace Autodesk.Revit.DB
{
    public class DimensionSegmentArray : List<DimensionSegment>
    {
        public int Size => Count;
        public bool IsEmpty => Count == 0;
        public void Append(DimensionSegment segment) => Add(segment);
    }
}
