// Stand-in for Revit's Autodesk.Revit.DB.CurveIntersectResult: the result of intersecting two curves.
namespace Autodesk.Revit.DB
{
    public class CurveIntersectResult : IDisposable
    {
        private readonly List<CurveOverlapPoint> _overlaps;
        public CurveIntersectResult(SetComparisonResult result, List<CurveOverlapPoint> overlaps)
        {
            Result = result;
            _overlaps = overlaps;
        }
        public SetComparisonResult Result { get; }
        public IList<CurveOverlapPoint> GetOverlaps() => _overlaps;
        /// <summary>
        /// Empty in this stub, while Revit's Dispose releases the native result.
        /// </summary>
        public void Dispose() { }
    }
}
