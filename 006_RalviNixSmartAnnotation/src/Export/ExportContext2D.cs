/*
 * Export context for 2D view output. The 3D element callback skips everything, and element work
 * happens in OnElementBegin2D, which sets the current element that the base class's segment and
 * text callbacks file their output under. Link instances are always entered, and when a selection
 * was given, other elements are skipped. Face edges are collected only for insulation and lining
 * elements, and face silhouettes are skipped.
 */
using System.Collections.Generic;
using System.Threading;
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Export
{
    internal class ExportContext2D : ExportContext, IExportContext2D
    {
        public ExportContext2D(Document document, View view, IList<Element> elements, CancellationToken cancellationToken): base(document, view, elements, cancellationToken)
        {
        }

        public ExportContext2D(Document document, View view, CancellationToken cancellationToken) : base(document, view, cancellationToken)
        {
        }

        /// <summary>
        /// Returns Skip for every element on this 3D entry point; elements are chosen in
        /// OnElementBegin2D instead.
        /// </summary>
        public override RenderNodeAction OnElementBegin(ElementId elementId)
        {
            return RenderNodeAction.Skip;
        }

        public override void OnElementEnd(ElementId elementId)
        {
        }

        public override RenderNodeAction OnInstanceBegin(InstanceNode node)
        {
            return RenderNodeAction.Proceed;
        }

        public override void OnInstanceEnd(InstanceNode node)
        {
        }

        public override RenderNodeAction OnFaceBegin(FaceNode node)
        {
            return RenderNodeAction.Proceed;
        }

        public override void OnFaceEnd(FaceNode node)
        {
        }

        public override void OnPolymesh(PolymeshTopology node)
        {
        }

        public RenderNodeAction OnElementBegin2D(ElementNode node)
        {
            // Looked up in the node's own document, so elements inside a linked model resolve
            // there.
            _currentElement = node.Document.GetElement(node.ElementId);

            if (_currentElement == null)
                return RenderNodeAction.Skip;

            // Link instances proceed even when not selected, so their contents are visited and
            // each inner element is then checked on its own.
            if (_currentElement is RevitLinkInstance)
                return RenderNodeAction.Proceed;

            if (_renderOnlySelectedElements && !_selectedElements.Contains(_currentElement))
                return RenderNodeAction.Skip;

            return RenderNodeAction.Proceed;
        }

        public void OnElementEnd2D(ElementNode node)
        {
            // Cleared so nothing more is filed under this element once it ends.
            _currentElement = null;
        }

        public RenderNodeAction OnFaceEdge2D(FaceEdgeNode node)
        {
            // Only insulation and lining elements have their face edges recorded. For them, hidden
            // edges are skipped, and each visible edge's tessellation becomes consecutive
            // segments. The points are stored as returned, without applying _elementTransform.
            if (_currentElement is not InsulationLiningBase) return RenderNodeAction.Proceed;
            if (!_lineSegments.ContainsKey(_currentElement))
                _lineSegments.Add(_currentElement, []);
            var edge = node.GetFaceEdge();
            if (edge.Visibility != Visibility.Visible) return RenderNodeAction.Proceed;
            var tessellatedPoints = edge.Tessellate();
            var segments = _lineSegments[_currentElement];
            for (int i = 0; i < tessellatedPoints.Count - 1; i++)
            {
                var lineSegmentRecord = new LineSegmentRecord(tessellatedPoints[i], tessellatedPoints[i + 1])
                {
                    LineWidth = node.LineProperties.LineWidth
                };
                segments.Add(lineSegmentRecord);
            }
            return RenderNodeAction.Proceed;
        }

        public RenderNodeAction OnFaceSilhouette2D(FaceSilhouetteNode node)
        {
            return RenderNodeAction.Skip;
        }
    }
}
