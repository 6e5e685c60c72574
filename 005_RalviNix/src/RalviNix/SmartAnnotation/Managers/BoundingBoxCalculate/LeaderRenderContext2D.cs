/*
 * Adapts the leader recorder to the two-dimensional export interface by forwarding the callbacks
 * that matter to one shared LeaderRenderContext. Element filtering goes through OnElementBegin2D
 * and OnElementEnd2D, which pass the element id to the store, so results collect in the store's
 * Segments dictionary. Curves, polylines and instances are forwarded, links are skipped, and
 * cancellation uses the store's token.
 */
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Managers.BoundingBoxCalculate
{
    /* ----- 2D-aware wrapper, forwards to the original store ---------- */
    internal class LeaderRenderContext2D : IExportContext2D
    {
        /// <summary>
        /// Shared store that receives the forwarded calls; it holds both the current element and
        /// the collected segments.
        /// </summary>
        private readonly LeaderRenderContext _store;

        public LeaderRenderContext2D(LeaderRenderContext store) => _store = store;

        public bool Start() => true;
        public void Finish() { }
        public bool IsCanceled() => _store.IsCanceled();

        /* -------- diagnostic ------------------------------------ */
        public RenderNodeAction OnViewBegin(ViewNode node) => RenderNodeAction.Proceed;
        public void OnViewEnd(ElementId elementId) { }
        /// <summary>
        /// The non-2D element callback always skips; only the 2D pair sets the store's current
        /// element.
        /// </summary>
        public RenderNodeAction OnElementBegin(ElementId elementId) => RenderNodeAction.Skip;
        public void OnElementEnd(ElementId elementId) { }

        public RenderNodeAction OnElementBegin2D(ElementNode node)
            => _store.OnElementBegin(node.ElementId);
        public void OnElementEnd2D(ElementNode node)
            => _store.OnElementEnd(node.ElementId);

        /// <summary>
        /// The store returns Skip here, so instance contents are not visited.
        /// </summary>
        public RenderNodeAction OnInstanceBegin(InstanceNode node) => _store.OnInstanceBegin(node);
        public void OnInstanceEnd(InstanceNode node) => _store.OnInstanceEnd(node);
        public RenderNodeAction OnLinkBegin(LinkNode node) => RenderNodeAction.Skip;
        public void OnLinkEnd(LinkNode node) { }
        public RenderNodeAction OnFaceBegin(FaceNode node) => RenderNodeAction.Proceed;
        public void OnFaceEnd(FaceNode node) { }

        /// <summary>
        /// Face edges and silhouettes are allowed to proceed, but nothing is recorded for them
        /// here.
        /// </summary>
        public RenderNodeAction OnFaceEdge2D(FaceEdgeNode node) => RenderNodeAction.Proceed;
        public RenderNodeAction OnFaceSilhouette2D(FaceSilhouetteNode node) => RenderNodeAction.Proceed;

        public void OnPolymesh(PolymeshTopology node) { }
        public void OnLight(LightNode node) { }
        public void OnMaterial(MaterialNode node) { }
        public void OnRPC(RPCNode node) { }

        /* -------- geometry -------------------------------------- */
        public RenderNodeAction OnCurve(CurveNode node) => _store.OnCurve(node);
        public RenderNodeAction OnPolyline(PolylineNode node) => _store.OnPolyline(node);
        /// <summary>
        /// Separate segment callbacks are ignored, so only geometry from OnCurve and OnPolyline
        /// reaches the store.
        /// </summary>
        public void OnLineSegment(LineSegment segment) { }
        public void OnPolylineSegments(PolylineSegments segments) { }

        public void OnText(TextNode node) { }
        public RenderNodeAction OnPoint(PointNode node) => RenderNodeAction.Proceed;
    }
}
