// Stand-in for Revit's Autodesk.Revit.DB.IModelExportContext: a context that also receives curves, polylines, text and points.
namespace Autodesk.Revit.DB
{
    public interface IModelExportContext : IExportContext
    {
        RenderNodeAction OnCurve(CurveNode node);
        RenderNodeAction OnPolyline(PolylineNode node);
        void OnLineSegment(LineSegment segment);
        void OnPolylineSegments(PolylineSegments segments);
        void OnText(TextNode node);
        RenderNodeAction OnPoint(PointNode node);
    }
}
