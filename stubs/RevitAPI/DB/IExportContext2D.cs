// Stand-in for Revit's Autodesk.Revit.DB.IExportContext2D: a context of a 2D export (with element nodes and face edges).
namespace Autodesk.Revit.DB
{
    public interface IExportContext2D : IExportContext
    {
        RenderNodeAction OnElementBegin2D(ElementNode node);
        void OnElementEnd2D(ElementNode node);
        RenderNodeAction OnFaceEdge2D(FaceEdgeNode node);
        RenderNodeAction OnFaceSilhouette2D(FaceSilhouetteNode node);
        RenderNodeAction OnCurve(CurveNode node);
        RenderNodeAction OnPolyline(PolylineNode node);
        void OnLineSegment(LineSegment segment);
        void OnPolylineSegments(PolylineSegments segments);
        void OnText(TextNode node);
    }
}
