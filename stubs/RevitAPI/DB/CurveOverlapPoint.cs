// Stand-in for Revit's Autodesk.Revit.DB.CurveOverlapPoint: where two curves meet.
namespace Autodesk.Revit.DB
{
    public class CurveOverlapPoint
    {
        public CurveOverlapPoint(XYZ point)
        {
            Point = point;
        }
        public XYZ Point { get; }
    }
}
