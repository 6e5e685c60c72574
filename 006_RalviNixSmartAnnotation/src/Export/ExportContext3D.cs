/*
 * Turns the geometry Revit streams through a custom export of a 3D view into line segments and
 * stores them per element in the shared _lineSegments dictionary. OnElementBegin sets
 * _currentElement, and OnElementEnd clears it. Each instance node multiplies its transform into
 * _elementTransform on entry and multiplies its inverse back in on exit, so nested geometry lands
 * in model coordinates. Face and polymesh callbacks append their segments under the current
 * element, so they rely on that element having been set first. Polymesh points are grouped by
 * plane, and each group's outline is its convex hull in the view plane.
 */
#region Namespaces

using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Algorithms.ConvexHull;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;
using ViewExtensions = RalviNix.SmartAnnotation.Extensions.ViewExtensions;

#endregion

namespace RalviNix.SmartAnnotation.Export;

internal class ExportContext3D : ExportContext, IModelExportContext
{
    public ExportContext3D(
        Document document,
        View view,
        IList<Element> elements,
        CancellationToken cancellationToken) : base(document, view, elements,
        cancellationToken)
    {
    }

    public ExportContext3D(
        Document document,
        View view,
        CancellationToken cancellationToken) : base(document, view, cancellationToken)
    {
    }

    #region Overrides

    /// <summary>
    /// Link instances proceed even when only selected elements are rendered, so the geometry inside
    /// a link is still walked.
    /// </summary>
    public override RenderNodeAction OnElementBegin(ElementId elementId)
    {
        _currentElement = _document.GetElement(elementId);
        if (_currentElement == null) return RenderNodeAction.Skip;
        if (_currentElement is RevitLinkInstance) return RenderNodeAction.Proceed;
        // Elements missing from the selection are skipped, but only when selection-only rendering
        // is on.
        if (_renderOnlySelectedElements && !_selectedElements.Contains(_currentElement)) return RenderNodeAction.Skip;
        return RenderNodeAction.Proceed;
    }

    public override void OnElementEnd(ElementId elementId)
    {
        _currentElement = null;
    }

    public override RenderNodeAction OnInstanceBegin(InstanceNode node)
    {
        // Composes the instance transform onto the running transform so that the points inside
        // this instance are mapped through every enclosing instance.
        _elementTransform = _elementTransform.Multiply(node.GetTransform());
        return RenderNodeAction.Proceed;
    }

    public override void OnInstanceEnd(InstanceNode node)
    {
        // Multiplying by the inverse undoes the composition from OnInstanceBegin, so it must pair
        // with that call for sibling instances to start from the parent transform.
        _elementTransform = _elementTransform.Multiply(node.GetTransform().Inverse);
    }

    public override RenderNodeAction OnFaceBegin(FaceNode node)
    {
        return RenderNodeAction.Skip;
    }

    /// <summary>
    /// Edges of every loop are read from the face itself, so the geometry arrives as curves rather
    /// than tessellated points.
    /// </summary>
    public override void OnFaceEnd(FaceNode node)
    {
        var lineSegments = new List<LineSegmentRecord>();
        foreach (var edgeArray in node.GetFace().EdgeLoops)
        foreach (Edge edge in edgeArray)
        {
            var kept = new List<LineSegmentRecord>();
            var curve = edge.AsCurve().CreateTransformed(_elementTransform);
            // Straight edges become one segment each. Other curves are sampled, thinned and merged
            // into a polyline.
            if (curve is Line)
            {
                var newSegment = new LineSegmentRecord(curve.GetEndPoint(0), curve.GetEndPoint(1)) { LineWidth = 0.01 };
                kept.Add(newSegment);
            }
            else
            {
                var points = new List<XYZ>();
                // The bound is inclusive, so _minPointsInCurve + 1 points are taken. For example,
                // with 4 the normalized parameters are 0, 0.25, 0.5, 0.75 and 1, which covers both
                // curve ends.
                for (double t = 0; t <= _minPointsInCurve; t++)
                {
                    var parameterT = t / _minPointsInCurve;
                    var point = curve.Evaluate(parameterT, true);
                    points.Add(point);
                }

                var sampling = GetSampleBasedOnLOD(points);


                for (var i = 0; i < sampling.Count - 1; i++)
                {
                    var newSegment = new LineSegmentRecord(sampling[i], sampling[i + 1]) { LineWidth = 0.01 };
                    var previous = kept.Count > 0 ? kept[kept.Count - 1] : null;
                    // When the new piece lines up with the previous kept one in this view, the
                    // previous segment is stretched to the new end instead of adding another
                    // record, which collapses runs of collinear samples.
                    if (AreAlignedInView(previous, newSegment, _view))
                    {
                        previous.End = newSegment.End;
                    }
                    else
                    {
                        kept.Add(newSegment);
                    }
                }
            }

            foreach (var item in kept)
            {
                // For a fabrication part with a straight location line, only edges parallel to
                // that line are kept. All other elements keep every edge.
                if (_currentElement is FabricationPart part
                    && part.Location is LocationCurve locationCurve
                    && locationCurve.Curve is Line trunkLine)
                {
                    if (AreParallel(item, trunkLine)) lineSegments.Add(item);
                }
                else
                {
                    lineSegments.Add(item);
                }
            }
        }

        // An element can produce several faces, so later faces extend the existing list instead of
        // replacing it.
        if (!_lineSegments.ContainsKey(_currentElement))
            _lineSegments.Add(_currentElement, lineSegments);
        else
            _lineSegments[_currentElement].AddRange(lineSegments);
    }

    public override void OnPolymesh(PolymeshTopology node)
    {
        var normalGrouping = new NormalGroup(_view);
        // When there are more than 30 normals, or every normal is distinct and there is one per
        // point, the normals are not used for grouping. All points go into a single group under
        // the zero normal.
        if (node.NumberOfNormals > 30 || node.GetNormals().Distinct(new XYZEqualityComparer(1e-09)).Count() ==
            node.NumberOfPoints)
        {
            var noNormal = XYZ.Zero;
            normalGrouping.AddPoints(noNormal, node.GetPoints(), _elementTransform);
        }
        else if (node.DistributionOfNormals == DistributionOfNormals.OnEachFacet)
        {
            var numOffacets = node.NumberOfFacets;
            for (var i = 0; i < numOffacets; i++)
            {
                var normal = node.GetNormal(i);
                var polyMeshFacet = node.GetFacet(i);
                var vertices = polyMeshFacet.GetVertices();
                foreach (var v in vertices)
                {
                    var p = node.GetPoint(v);
                    normalGrouping.AddPoint(normal, p, _elementTransform);
                }
            }
        }
        else if (node.DistributionOfNormals == DistributionOfNormals.AtEachPoint)
        {
            var numOfPoints = node.NumberOfPoints;
            for (var i = 0; i < numOfPoints; i++)
            {
                var normal = node.GetNormal(i);
                normalGrouping.AddPoint(normal, node.GetPoint(i), _elementTransform);
            }
        }
        else
        {
            // Any other distribution, such as one normal for the whole mesh, puts all points under
            // normal index 0.
            var normal = node.GetNormal(0);

            normalGrouping.AddPoints(normal, node.GetPoints(), _elementTransform);
        }

        var lineSegments = normalGrouping.FindBoundaryEdges();
        if (!_lineSegments.ContainsKey(_currentElement)) _lineSegments.Add(_currentElement, new List<LineSegmentRecord>());
        _lineSegments[_currentElement].AddRange(lineSegments);
    }

    public RenderNodeAction OnPoint(PointNode node)
    {
        return RenderNodeAction.Proceed;
    }

    #endregion

    /// <summary>
    /// Buckets transformed mesh points by their unit normal and their distance along that normal,
    /// rounded to 3 decimals. For example, with normal (0,0,1), points at z 2.0004 and 2.0001 both
    /// round to 2.0 and share a bucket, so each bucket roughly holds one planar patch.
    /// </summary>
    private class NormalGroup
    {
        private readonly Dictionary<(XYZ normal, double projectionDist), List<XYZ>> _groups;
        private readonly ConvexHullAlgorithm.PlaneProjector _planeProjector;

        public NormalGroup(View view)
        {
            _groups = new Dictionary<(XYZ normal, double projectionDist), List<XYZ>>(new XYZWithDoubleEqualityComparer());
            var plane = ViewExtensions.CreatePlane(view);
            _planeProjector = new ConvexHullAlgorithm.PlaneProjector(plane);
        }

        public void AddPoints(XYZ normal, IEnumerable<XYZ> points, Transform transform)
        {
            normal = normal.Normalize();
            foreach (var p in points)
            {
                var tp = transform.OfPoint(p);
                // Rounding to three decimals, together with the comparer's tolerance, keeps points
                // on the same plane in one key despite floating-point noise.
                var projDist = System.Math.Round(tp.DotProduct(normal), 3);
                var key = (normal, projDist);

                if (!_groups.TryGetValue(key, out var pts))
                {
                    pts = new List<XYZ>();
                    _groups[key] = pts;
                }
                pts.Add(tp);
            }
        }

        public void AddPoint(XYZ normal, XYZ point, Transform transform)
        {
            // Unlike AddPoints, the point is transformed before the dot product, so both paths
            // compute the plane distance in model coordinates.
            point = transform.OfPoint(point);
            normal = normal.Normalize();

            var projDist = System.Math.Round(point.DotProduct(normal), 3);
            var key = (normal, projDist);

            if (!_groups.TryGetValue(key, out var points))
            {
                points = new List<XYZ>();
                _groups[key] = points;
            }
            points.Add(point);
        }

        public List<LineSegmentRecord> FindBoundaryEdges()
        {
            var records = new List<LineSegmentRecord>();
            var group = _groups;

            foreach (var kvp in group)
            {
                var points = kvp.Value;
                var count = points.Count;
                // A bucket needs at least two points to yield an edge.
                if (count < 2) continue;

                // Points are flattened onto the view plane, hulled in 2D with a 1e-09 tolerance,
                // and then mapped back to 3D. The outline is therefore the silhouette of the
                // bucket as seen in the view.
                var uvPoints = points.Select(y => _planeProjector.Project(y)).ToList();
                var boundary2d = ConvexHullAlgorithm.ConvexHull2DAlgorithm.Create(uvPoints, 1e-09);
                var boundary3d = boundary2d.Select(p => _planeProjector.Unproject(p)).ToList();

                var bcount = boundary3d.Count;
                if (bcount < 2) continue;

                for (var i = 0; i < bcount; i++)
                {
                    var a = boundary3d[i];
                    // The modulo closes the loop. With 4 hull points the edges are 0-1, 1-2, 2-3
                    // and 3-0. With only 2 points this yields a→b and b→a.
                    var b = boundary3d[(i + 1) % bcount];
                    var record = new LineSegmentRecord(a, b) { LineWidth = 0.01 };
                    records.Add(record);
                }
            }

            return records;
        }
    }


    private class XYZWithDoubleEqualityComparer : IEqualityComparer<(XYZ normal, double projectionDist)>
    {
        public bool Equals((XYZ normal, double projectionDist) x, (XYZ normal, double projectionDist) y)
        {
            // Normals are compared with IsAlmostEqualTo, and distances match within 0.001.
            return x.normal.IsAlmostEqualTo(y.normal) && x.projectionDist.IsAlmostEqual(y.projectionDist, 0.001);
        }

        public int GetHashCode((XYZ normal, double projectionDist) obj)
        {
            var xHash = System.Math.Round(obj.normal.X, 6).GetHashCode();
            var yHash = System.Math.Round(obj.normal.Y, 6).GetHashCode();
            var zHash = System.Math.Round(obj.normal.Z, 6).GetHashCode();
            var dHash = System.Math.Round(obj.projectionDist, 6).GetHashCode();
            // Shifts bind tighter than XOR, so this is x ^ (y<<2) ^ (z<<4) ^ (d<<6), built from
            // values rounded to 6 decimals.
            return xHash ^ yHash << 2 ^ zHash << 4 ^ dHash << 6;
        }
    }
}
