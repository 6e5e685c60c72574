/*
 * Collects, for each element, what a Revit view draws: line segments and the bounding boxes of
 * texts. Revit calls Start, then the per-node callbacks, then Finish. The derived class sets
 * _currentElement as each element begins, and OnLineSegment, OnPolylineSegments and OnText file
 * their output under that element. Polylines are thinned by GetSampleBasedOnLOD, and consecutive
 * segments that run the same way on screen are merged. Finish folds each element's segments into
 * its parent's list and publishes the non-empty lists through ElementsRenderResult, while texts go
 * straight into ElementTexts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.RevitJsonModels;

namespace RalviNix.SmartAnnotation.Export
{
    /// <summary>
    /// Abstract base: subclasses decide which elements and nodes are visited and keep
    /// _currentElement pointing at the element being drawn, which every collecting callback here
    /// uses as its dictionary key.
    /// </summary>
    internal abstract class ExportContext : IExportContext
    {
        protected Element _currentElement;
        protected readonly Document _document;
        protected readonly View _view;

        /// <summary>
        /// Level of detail on a 0 to 10 scale used by GetSampleBasedOnLOD; 3 keeps about 30% of a
        /// long polyline's vertices.
        /// </summary>
        private readonly int _levelOfDetail = 3;
        /// <summary>
        /// Polylines with this many vertices or fewer are not thinned.
        /// </summary>
        protected readonly int _minPointsInCurve = 10;

        protected readonly HashSet<Element> _selectedElements;
        /// <summary>
        /// Segments collected per element; ElementEqualityComparer decides when two Element objects
        /// count as the same key, and Finish turns this map into ElementsRenderResult.
        /// </summary>
        protected readonly Dictionary<Element, List<LineSegmentRecord>> _lineSegments = new Dictionary<Element, List<LineSegmentRecord>>(new ElementEqualityComparer());
        private readonly CancellationToken _cancellationToken;
        /// <summary>
        /// When true, the derived context skips elements that are not in _selectedElements.
        /// </summary>
        protected readonly bool _renderOnlySelectedElements;

        protected Transform _elementTransform = Transform.Identity;
        /// <summary>
        /// Transform of the link being traversed, or null outside any link; set and cleared by
        /// OnLinkBegin and OnLinkEnd and read by OnText.
        /// </summary>
        protected Transform _linkTransform = null;

        protected ExportContext(Document document, View view, IList<Element> elements, CancellationToken cancellationToken)
        {
            _document = document;
            _cancellationToken = cancellationToken;
            _view = view;
            ElementsRenderResult = new Dictionary<Element, ElementRenderResult>(new ElementEqualityComparer());
            ElementTexts = new Dictionary<Element, List<RenderedText>>(new ElementEqualityComparer());
            _selectedElements = new HashSet<Element>(elements, new ElementEqualityComparer());
            _renderOnlySelectedElements = true; // when analytics are calculated only for selected elements
        }

        /// <summary>
        /// Chains to the main constructor with an empty selection, then overrides the flag that
        /// constructor set, so no element is filtered out.
        /// </summary>
        protected ExportContext(Document document, View view, CancellationToken cancellationToken) : this(document, view, new List<Element>(), cancellationToken)
        {
            _renderOnlySelectedElements =
                false; // when analytics are calculated for each view: we pass all elements visible in the view to IAnalyticsGeneratorService
        }

        public abstract RenderNodeAction OnElementBegin(ElementId elementId);

        public abstract void OnElementEnd(ElementId elementId);
        public abstract RenderNodeAction OnFaceBegin(FaceNode node);

        public abstract void OnFaceEnd(FaceNode node);

        public abstract RenderNodeAction OnInstanceBegin(InstanceNode node);

        public abstract void OnInstanceEnd(InstanceNode node);

        public Dictionary<Element, ElementRenderResult> ElementsRenderResult { get; }
        public Dictionary<Element, List<RenderedText>> ElementTexts { get; }

        public abstract void OnPolymesh(PolymeshTopology node);

        public bool Start()
        {
            return true;
        }

        /// <summary>
        /// ElementsRenderResult is filled only here, so results are empty until traversal has
        /// finished and this has run.
        /// </summary>
        public void Finish()
        {
            // Iterates a snapshot because parents may be added to the dictionary inside the loop.
            // Each child's segments are appended to its parent's list, so the parent ends up with
            // its own lines plus its children's; elements without a parent are left as they are.
            foreach (var pair in _lineSegments.ToList())
            {
                var element = pair.Key;
                var parentElement = element.GetParentElement();
                if (parentElement == null) continue;
                if (!_lineSegments.ContainsKey(parentElement))
                    _lineSegments.Add(parentElement, new List<LineSegmentRecord>());

                _lineSegments[parentElement].AddRange(pair.Value);
            }

            foreach (var pair in _lineSegments)
            {
                var element = pair.Key;

                // Elements whose list stayed empty, such as a fabrication part whose segments all
                // failed the parallel check, get no render result.
                if (_lineSegments[element] is null or [])
                    continue;

                ElementsRenderResult.Add(pair.Key, new ElementRenderResult { LineSegments = _lineSegments[element] });
            }
        }

        public bool IsCanceled()
        {
            return _cancellationToken.IsCancellationRequested;
        }

        public void OnLight(LightNode node)
        {
        }

        public RenderNodeAction OnLinkBegin(LinkNode node)
        {
            // Kept until OnLinkEnd so that text drawn inside the linked model can be moved into
            // host coordinates.
            _linkTransform = node.GetTransform();
            return RenderNodeAction.Proceed;
        }

        public void OnLinkEnd(LinkNode node)
        {
            _linkTransform = null;
        }

        public void OnMaterial(MaterialNode node)
        {
        }

        public void OnRPC(RPCNode node)
        {
        }

        public RenderNodeAction OnViewBegin(ViewNode node)
        {
            return RenderNodeAction.Proceed;
        }

        public void OnViewEnd(ElementId elementId)
        {
        }

        public RenderNodeAction OnCurve(CurveNode node)
        {
            return RenderNodeAction.Proceed;
        }

        public RenderNodeAction OnPolyline(PolylineNode node)
        {
            return RenderNodeAction.Proceed;
        }

        public void OnLineSegment(LineSegment segment)
        {
            // The list is created before filtering, so an element whose segments are all rejected
            // still has an empty entry, which Finish then skips.
            if (!_lineSegments.ContainsKey(_currentElement))
                _lineSegments.Add(_currentElement, []);

            var lineSegmentRecord = new LineSegmentRecord(_elementTransform.OfPoint(segment.StartPoint), _elementTransform.OfPoint(segment.EndPoint))
            {
                LineWidth = segment.LineProperties.LineWidth
            };

            // Skip line segments that are not parallel to the leader's line
            if (_currentElement is FabricationPart currentFabricationPart && currentFabricationPart.Location is LocationCurve { Curve: Line centerLine })
            {
                // Only fabrication parts located on a straight line are filtered; for other
                // elements, and for parts whose location is not a line, every segment is kept.
                if (AreParallel(lineSegmentRecord, centerLine))
                    _lineSegments[_currentElement].Add(lineSegmentRecord);
            }
            else
            {
                _lineSegments[_currentElement].Add(lineSegmentRecord);
            }
        }

        /// <summary>
        /// Returns true when the segment runs along the part's center line in either direction, or
        /// when the center line points along the view direction, so the part is seen end-on and the
        /// check is dropped. Example: center line (1,0,0) and a segment from (5,0,0) to (2,0,0)
        /// give direction (1,0,0) and an absolute dot product of 1, so the segment is kept; a
        /// segment along (0,1,0) gives 0 and is dropped.
        /// </summary>
        public bool AreParallel(LineSegmentRecord lineSegmentRecord, Line centerLine)
        {
            if (Math.Abs(centerLine.Direction.DotProduct(_view.ViewDirection)).IsAlmostEqual(1, 0.001)) // duct is perpendicular to CameraDirection; we can ignore this check because there is no rotation projection to this plane
                return true;

            var segmentDirection = (lineSegmentRecord.Start - lineSegmentRecord.End).Normalize(); // vector is pointing from endPoint to startPoint - but it is just direction vector - we need just alignment
            var dotProduct = Math.Abs(segmentDirection.DotProduct(centerLine.Direction)); // use absolute value to match parallel opposite direction vectors
            var isAlmostAligned = dotProduct.IsAlmostEqual(1,
                0.001); // in case dot product is equal 1 or -1 that means that the lines are parallel : https://stackoverflow.com/questions/33649205

            return isAlmostAligned;
        }

        public void OnPolylineSegments(PolylineSegments segments)
        {
            if (!_lineSegments.ContainsKey(_currentElement))
                _lineSegments.Add(_currentElement, []);

            var segmentsList = GetLineSegments(segments);

            // Skip line segments that are not parallel to the leader's line
            if (_currentElement is FabricationPart currentFabricationPart &&
                currentFabricationPart.Location is LocationCurve { Curve: Line centerLine })
            {
                // Same filter as OnLineSegment, applied after thinning and merging, so each merged
                // segment is tested once.
                var parallelSegments = segmentsList.Where(l => AreParallel(l, centerLine));
                _lineSegments[_currentElement].AddRange(parallelSegments);
            }
            else
            {
                _lineSegments[_currentElement].AddRange(segmentsList);
            }
        }

        /// <summary>
        /// Turns a polyline into segments between consecutive retained vertices, merging a segment
        /// into the previous one when their on-screen directions match. Consecutive segments share
        /// a vertex, so matching directions put them on one line. Example in a view whose right and
        /// up are X and Y: vertices (0,0),(1,0),(2,0),(2,1) give (0,0)-(2,0) and (2,0)-(2,1).
        /// </summary>
        private List<LineSegmentRecord> GetLineSegments(PolylineSegments segments)
        {
            var originalPolyline = segments.GetVertices().Select(x => _elementTransform.OfPoint(x)).ToList();
            var reducedPolyline = GetSampleBasedOnLOD(originalPolyline);
            var lineSegmentRecords = new List<LineSegmentRecord>();
            // Fewer than two vertices produce no segments.
            for (int i = 0; i < reducedPolyline.Count - 1; i++)
            {
                var currentSegment = new LineSegmentRecord(reducedPolyline[i], reducedPolyline[i + 1])
                {
                    LineWidth = segments.LineProperties.LineWidth
                };
                // The first segment has no predecessor, and AreAlignedInView returns false for
                // null, so the first segment is always added.
                var lastAddedSegment = lineSegmentRecords.Count > 0 ? lineSegmentRecords[^1] : null;
                if (AreAlignedInView(lastAddedSegment, currentSegment, _view))
                {
                    // If segments are aligned, extend the last added segment
                    lastAddedSegment.End = currentSegment.End;
                }
                else
                {
                    // If not aligned, add current segment to the list
                    lineSegmentRecords.Add(currentSegment);
                }
            }

            return lineSegmentRecords;
        }


        /// <summary>
        /// Keeps the first vertex, every increment-th vertex after it, and the last vertex. Example
        /// with 21 vertices: desiredPoints = ceil(21 × 0.3) = 7 and increment = 20 / 6 = 3, so
        /// indices 0, 3, 6, 9, 12, 15 and 18 are taken and 20 is appended, giving 8 points.
        /// </summary>
        public IList<XYZ> GetSampleBasedOnLOD(IList<XYZ> vertices)
        {
            if (vertices.Count <= _minPointsInCurve)
                return vertices;

            var verticesSample = new List<XYZ> { vertices.First() };

            var reducePercentage = (1 - (10 - _levelOfDetail) / 10.0);
            var desiredPoints = (int)Math.Ceiling(vertices.Count * reducePercentage);

            // Integer division; the guard avoids dividing by zero when only one point is wanted.
            int increment = desiredPoints <= 1 ? 1 : (vertices.Count - 1) / (desiredPoints - 1);
            int counter = increment;

            for (; counter < vertices.Count; counter += increment)
            {
                verticesSample.Add(vertices[counter]);
            }

            // counter - increment is the last index taken, so the final vertex is added only when
            // the stride did not already land on it and is never duplicated.
            if (counter - increment != vertices.Count - 1)
                verticesSample.Add(vertices.Last());

            return verticesSample;
        }

        /// <summary>
        /// Compares two segments' directions as drawn on screen by projecting them onto the view's
        /// right and up axes; differences along the view direction are ignored, so such segments
        /// still count as aligned.
        /// </summary>
        public bool AreAlignedInView(LineSegmentRecord segmentA, LineSegmentRecord segmentB, View view)
        {
            if (segmentA == null || segmentB == null) return false;

            var leftSegmentOrigin =
                new UV(segmentA.Direction.DotProduct(view.RightDirection), segmentA.Direction.DotProduct(view.UpDirection))
                    .Normalize(); // here we project 3D segment into view - without third coordinate (depth)
            var rightSegmentOrigin =
                new UV(segmentB.Direction.DotProduct(view.RightDirection), segmentB.Direction.DotProduct(view.UpDirection)).Normalize();

            var dotProduct = Math.Abs(leftSegmentOrigin.DotProduct(rightSegmentOrigin)); // use absolute value to match parallel opposite direction vectors
            bool isAlmostAligned = dotProduct.IsAlmostEqual(1,
                0.001); // in case dot product is equal 1 or -1 that means that the lines are parallel or anti-parallel (in both cases vectors are aligned): https://stackoverflow.com/questions/33649205

            return isAlmostAligned;
        }

        /// <summary>
        /// Records the text's extent as a box in the text's own frame, with the anchor at the
        /// origin, plus a transform that places that frame at node.Position. Alignment says where
        /// the anchor sits: Bottom makes the box extend up by Height, Top extends it down, and
        /// Middle splits it. Example: Center with Width 4 gives x from -2 to 2.
        /// </summary>
        public void OnText(TextNode node)
        {
            var min = XYZ.Zero;
            var max = XYZ.Zero;

            switch (node.VerticalAlignment)
            {
                case VerticalTextAlignment.Bottom:
                    max += XYZ.BasisY * node.Height;
                    break;
                case VerticalTextAlignment.Top:
                    min -= XYZ.BasisY * node.Height;
                    break;
                case VerticalTextAlignment.Middle:
                    max += XYZ.BasisY * node.Height / 2;
                    min -= XYZ.BasisY * node.Height / 2;
                    break;
            }

            switch (node.HorizontalAlignment)
            {
                case HorizontalTextAlignment.Left:
                    max += XYZ.BasisX * node.Width;
                    break;
                case HorizontalTextAlignment.Right:
                    min -= XYZ.BasisX * node.Width;
                    break;
                case HorizontalTextAlignment.Center:
                    max += XYZ.BasisX * node.Width / 2;
                    min -= XYZ.BasisX * node.Width / 2;
                    break;
            }

            // The local axes follow the text's baseline and up direction, with Z as their cross
            // product.
            var transform = Transform.Identity;
            transform.BasisX = node.BaseDirection;
            transform.BasisY = node.UpDirection;
            transform.BasisZ = node.BaseDirection.CrossProduct(node.UpDirection);
            transform.Origin = node.Position;

            // Anchor point, stored as Location; it is not the box's min corner.
            var min2 = node.Position;

            // Inside a link, the box transform and the anchor point are both moved from link to
            // host coordinates.
            if (_linkTransform != null)
            {
                transform = _linkTransform.Multiply(transform);
                min2 = _linkTransform.OfPoint(min2);
            }

            var renderedText = new RenderedText
            {
                BoundingBox = new BoundingBox(min, max, transform)
                {
                    Type = BoundingBoxType.Rendered
                },
                Text = node.Text,
                Location = min2
            };

            // Texts are grouped per current element, the same way as segments.
            if (!ElementTexts.ContainsKey(_currentElement))
                ElementTexts.Add(_currentElement, []);

            ElementTexts[_currentElement].Add(renderedText);
        }
    }
}
