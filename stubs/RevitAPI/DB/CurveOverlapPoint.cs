// Stand-in for Revit's Autodesk.Revit.DB.CurveOverlapPoint: where two curves meet, with the parameter on each.
namespace Autodesk.Revit.DB
{
    public class CurveOverlapPoint
    {
        public CurveOverlapPoint(XYZ point, double firstParameter, double secondParameter)
        {
            Point = point;
            FirstParameter = firstParameter;
            SecondParameter = secondParameter;
        }
        public XYZ Point { get; }
        public double FirstParameter { get; }
        public double SecondParameter { get; }
    }
}
