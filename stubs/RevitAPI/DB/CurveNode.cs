// Stand-in for Revit's Autodesk.Revit.DB.CurveNode: a curve being exported.
namespace Autodesk.Revit.DB
{
    public class CurveNode : RenderNode
    {
        public CurveNode(Curve curve)
        {
            Curve = curve;
        }
        public Curve Curve { get; }
        public LineProperties LineProperties { get; } = new LineProperties();
        public Curve GetCurve() => Curve;
    }
}
