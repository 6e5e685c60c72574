/*
 * Records the line segments drawn for a chosen set of elements while Revit's custom export walks a
 * view. OnElementBegin sets the current element only when its id is in the given set and skips
 * every other element; OnCurve and OnPolyline then turn the geometry into points, and Add stores
 * each pair of consecutive points under that element. OnElementEnd clears the current element.
 * Instances and links are skipped, and export stops when the cancellation token is signalled.
 */
using System.Collections.Generic;
using System.Threading;
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Managers.BoundingBoxCalculate
{
    internal class LeaderRenderContext : IModelExportContext
    {
        /// <summary>Line segments captured per leader id.</summary>
        public Dictionary<ElementId, List<(XYZ, XYZ)>> Segments { get; } =
            new Dictionary<ElementId, List<(XYZ, XYZ)>>();

        private readonly HashSet<ElementId> _tags;
        private readonly CancellationToken _ct;
        /// <summary>
        /// Element whose geometry is being recorded; null between elements and for elements outside
        /// the set, so Add drops any geometry that arrives then.
        /// </summary>
        private ElementId _current;

        public LeaderRenderContext(
            HashSet<ElementId> tags,
            CancellationToken ct)
        {
            _tags = tags;
            _ct = ct;
        }

        public bool Start() => true;
        public void Finish() { }

        public bool IsCanceled() => _ct.IsCancellationRequested;

        /* ---------- diagnostic callbacks ------------------------ */
        public RenderNodeAction OnViewBegin(ViewNode node) => RenderNodeAction.Proceed;
        public void OnViewEnd(ElementId elementId) { }
        public RenderNodeAction OnElementBegin(ElementId elementId)
        {
            // An id not in the set gives null and Skip, so the exporter does not walk that
            // element's geometry.
            _current = _tags.Contains(elementId) ? elementId : null;
            return _current != null ? RenderNodeAction.Proceed : RenderNodeAction.Skip;
        }
        public void OnElementEnd(ElementId elementId) => _current = null;
        /// <summary>
        /// Skipping instances means geometry nested inside family instances is never recorded.
        /// </summary>
        public RenderNodeAction OnInstanceBegin(InstanceNode node) => RenderNodeAction.Skip;
        public void OnInstanceEnd(InstanceNode node) { /* no-op */ }
        public RenderNodeAction OnLinkBegin(LinkNode node) => RenderNodeAction.Skip;
        public void OnLinkEnd(LinkNode node) { }
        public RenderNodeAction OnFaceBegin(FaceNode node) => RenderNodeAction.Proceed;
        public void OnFaceEnd(FaceNode node) { }
        public void OnPolymesh(PolymeshTopology node) { }
        public void OnLight(LightNode node) { }
        public void OnMaterial(MaterialNode node) { }
        public void OnRPC(RPCNode node) { }
        public RenderNodeAction OnPoint(PointNode node) => RenderNodeAction.Proceed;
        public void OnText(TextNode node) { }

        /* ---------- geometry callbacks (we want these) --------- */
        public RenderNodeAction OnCurve(CurveNode node)
        {
            // Tessellate breaks arcs and splines into a chain of points, so every curve is stored
            // as straight segments.
            Add(node.GetCurve().Tessellate());
            return RenderNodeAction.Skip;
        }
        public RenderNodeAction OnPolyline(PolylineNode node)
        {
            Add(node.GetPolyline().GetCoordinates());
            return RenderNodeAction.Skip;
        }
        public void OnLineSegment(LineSegment segment) { }
        public void OnPolylineSegments(PolylineSegments segments) { }

        /* ---------- helper ------------------------------------ */
        private void Add(IList<XYZ> points)
        {
            // Geometry outside a tracked element is ignored.
            if (_current == null) return;

            // The list is created before any point is checked, so an element can end up with an
            // empty list.
            if (!Segments.TryGetValue(_current, out var list))
                Segments[_current] = list = new List<(XYZ, XYZ)>();

            // Points A, B, C give segments (A,B) and (B,C); a single point adds nothing.
            for (int i = 0; i + 1 < points.Count; i++)
                list.Add((points[i], points[i + 1]));
        }
    }
}
