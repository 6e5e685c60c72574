/*
 * Maps model lines onto a view and builds annotation references from them. Lines are projected
 * onto the view plane, either as ProjectedLine pairs or as Revit lines that are dropped when too
 * short. A segment can be clipped to a boundary loop in 2D plane coordinates by finding where it
 * crosses each boundary edge and keeping the pieces whose midpoints lie inside. Straight location
 * curves of linear elements become point references when they run along the view direction and
 * line references otherwise. The other members are small tolerance tests and lookups on grids,
 * levels, element types and lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Algorithms.ConvexHull;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Models.DimensionReference;
using RalviNix.SmartAnnotation.Models.ElementReference;

namespace RalviNix.SmartAnnotation.Extensions
{
    /// <summary>
    /// Lines and points of the model as they show in a view: projections onto the view plane,
    /// the parts left visible inside a crop boundary, and the center line references of linear
    /// elements.
    /// </summary>
    public static class ReferenceGeometryExtensions
    {
        /// <summary>
        /// Distance tolerance in feet for point-on-line tests, degenerate segments and clipping; it
        /// is much tighter than the 0.001 default of the double comparisons.
        /// </summary>
        private const double Tolerance = 1e-6;

        /// <summary>
        /// There is no length check: both endpoints are projected even when they land together, so
        /// callers check IsValid on the result, as GetCenterLineReferences does.
        /// </summary>
        internal static ProjectedLine LineReferenceOnPlane(this Line line, ViewPlane plane)
        {
            var start = plane.ProjectOnto(line.GetEndPoint(0));
            var end = plane.ProjectOnto(line.GetEndPoint(1));
            return new ProjectedLine(start, end);
        }

        public static Line ProjectLineToPlane(this Line line, ViewPlane plane)
        {
            var start = plane.ProjectOnto(line.GetEndPoint(0));
            var end = plane.ProjectOnto(line.GetEndPoint(1));
            // Line.CreateBound rejects segments that are too short. A line along the view
            // direction projects to nearly a point, so it gives null here instead of an exception.
            return start.DistanceTo(end) <= Constant.RevitApplication.ShortCurveTolerance ? null : Line.CreateBound(start, end);
        }

        internal static IList<ProjectedLine> GetLineVisiblePartsInBoundaryLines(this Line line, CurveLoop boundary, View view)
        {
            return line.GetEndPoint(0).GetLineVisiblePartsInBoundaryLines(line.GetEndPoint(1), boundary, view);
        }

        /// <summary>
        /// The parts of the segment, projected onto the view plane, that lie inside the boundary
        /// (also projected); in order from start to end.
        /// </summary>
        internal static IList<ProjectedLine> GetLineVisiblePartsInBoundaryLines(this XYZ start, XYZ end, CurveLoop boundary, View view)
        {
            var projector = new ConvexHullAlgorithm.PlaneProjector(view.CreatePlane());

            // Each curve's tessellation ends where the next curve starts, so the last point is
            // dropped to keep vertices from repeating. The loop's vertices are then mapped to 2D
            // plane coordinates.
            var polygon = boundary.SelectMany(c => c.Tessellate().Take(c.Tessellate().Count - 1)).Select(projector.Project).ToList();
            var a = projector.Project(start);
            var b = projector.Project(end);
            var result = new List<ProjectedLine>();
            // Fewer than three vertices enclose no area, and a segment of near-zero length has no
            // direction to cut along; both cases give an empty result.
            if (polygon.Count < 3 || a.DistanceTo(b) < Tolerance) return result;

            // Cut parameters along a→b, where 0 is the start and 1 the end; each piece between two
            // consecutive cuts is tested separately.
            var cuts = new List<double> { 0, 1 };
            for (var i = 0; i < polygon.Count; i++)
            {
                var p = polygon[i];
                var q = polygon[(i + 1) % polygon.Count];
                var r = b - a;
                var s = q - p;
                // 2D cross product of the two directions. A value near zero means the edge is
                // parallel to the segment and has no single crossing, so the edge is skipped.
                var denominator = r.CrossProduct(s);
                if (Math.Abs(denominator) < 1e-12) continue;
                // Solves a + t·r = p + u·s, where t locates the crossing on the segment and u
                // locates it on the boundary edge.
                var t = (p - a).CrossProduct(s) / denominator;
                var u = (p - a).CrossProduct(r) / denominator;
                // 0 and 1 are already cuts, so t is taken strictly inside that range. u may run
                // slightly past either end so that a crossing through a polygon vertex is not
                // missed between its two edges.
                if (t > 0 && t < 1 && u >= -Tolerance && u <= 1 + Tolerance) cuts.Add(t);
            }

            // Distinct removes only exact repeats, such as one vertex hit from both of its edges.
            // Near-equal values leave tiny pieces, which the length check below skips.
            cuts = cuts.Distinct().OrderBy(t => t).ToList();
            for (var i = 0; i < cuts.Count - 1; i++)
            {
                var from = a + (b - a) * cuts[i];
                var to = a + (b - a) * cuts[i + 1];
                // Apart from parallel edges, no boundary edge crosses a piece between two cuts, so
                // the piece is wholly inside or outside and its midpoint decides. For example, a
                // segment entering a square at t = 0.25 and leaving at 0.75 gives cuts 0, 0.25,
                // 0.75 and 1, and only the middle piece is kept.
                if (from.DistanceTo(to) < Tolerance || !IsInside(polygon, from + (to - from) * 0.5)) continue;
                // Pieces are added in cut order from start to end and mapped back to model space
                // on the view plane; inside pieces that touch are not joined.
                result.Add(new ProjectedLine(projector.Unproject(from), projector.Unproject(to)));
            }
            return result;
        }

        /// <summary>
        /// Even-odd ray casting: a ray from the point toward +U flips the state at each edge it
        /// crosses. The first test admits only edges that span the point's V, so pj.V − pi.V is
        /// never zero in the division. A point exactly on an edge may land either way.
        /// </summary>
        private static bool IsInside(IList<UV> polygon, UV point)
        {
            var inside = false;
            for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
            {
                var pi = polygon[i];
                var pj = polygon[j];
                if ((pi.V > point.V) != (pj.V > point.V)
                    && point.U < (pj.U - pi.U) * (point.V - pi.V) / (pj.V - pi.V) + pi.U)
                    inside = !inside;
            }
            return inside;
        }

        /// <summary>
        /// True when the point lies on the unbounded line through the given line.
        /// </summary>
        public static bool IsPointOnRay(this XYZ point, Line line)
        {
            // Line.Direction is a unit vector, so removing the along-line part of the offset
            // leaves the perpendicular distance. The ends of a bound line are ignored.
            var direction = line.Direction;
            var offset = point - line.Origin;
            return (offset - direction * offset.DotProduct(direction)).GetLength() <= Tolerance;
        }

        public static bool IsPointOnCurve(this XYZ point, Curve curve)
        {
            // Unlike IsPointOnRay, the distance is measured to the nearest point of the curve
            // within its ends, so a point beyond an end fails.
            return curve.Distance(point) <= Tolerance;
        }

        /// <summary>
        /// Points where the segment from start to end crosses the lines.
        /// </summary>
        public static IList<XYZ> GetIntersectionPoints(this List<Line> lines, XYZ start, XYZ end)
        {
            var points = new List<XYZ>();
            // A segment this short cannot be built with Line.CreateBound, so it gets no
            // intersections.
            if (start.DistanceTo(end) <= Constant.RevitApplication.ShortCurveTolerance) return points;
            var segment = Line.CreateBound(start, end);
            foreach (var line in lines)
            {
                // Only the Overlap result is used, and any other comparison result is skipped. A
                // point shared by several lines is added once for each line.
                if (segment.Intersect(line, out var results) != SetComparisonResult.Overlap || results == null) continue;
                points.AddRange(results.Cast<IntersectionResult>().Select(r => r.XYZPoint));
            }
            return points;
        }

        public static bool StartWith<T>(this List<T> list, List<T> prefix)
        {
            // Uses the default equality of T. An empty prefix always matches, and a prefix longer
            // than the list never does.
            return list.Count >= prefix.Count && list.Take(prefix.Count).SequenceEqual(prefix);
        }

        public static bool Contains2D(this Outline outline, XYZ point, double tolerance)
        {
            // Z is ignored, and the tolerance widens the outline on all four sides: a point 0.5
            // beyond MaximumPoint.X passes with a tolerance of 0.5.
            return point.X >= outline.MinimumPoint.X - tolerance && point.X <= outline.MaximumPoint.X + tolerance
                && point.Y >= outline.MinimumPoint.Y - tolerance && point.Y <= outline.MaximumPoint.Y + tolerance;
        }

        public static long ToLong(this int value)
        {
            return value;
        }

        public static Line GetGridLineInView(this Grid grid, View view)
        {
            // ViewSpecific extents give the datum line as it is drawn in this view. The result is
            // null when the view holds no straight curve for the datum.
            return grid.GetCurvesInView(DatumExtentType.ViewSpecific, view).OfType<Line>().FirstOrDefault();
        }

        public static Line GetLevelLineInView(this Level level, View view)
        {
            return level.GetCurvesInView(DatumExtentType.ViewSpecific, view).OfType<Line>().FirstOrDefault();
        }

        public static IEnumerable<Grid> GetGrids(this MultiSegmentGrid grid)
        {
            // Ids that do not resolve to a Grid in the grid's own document are dropped.
            return grid.GetGridIds().Select(id => grid.Document.GetElement(id)).OfType<Grid>();
        }

        public static FamilyTypeModel GetFamilyType(this Element element)
        {
            var type = element.Document.GetElement(element.GetTypeId()) as ElementType;
            // An element without a category gets BuiltInCategory.INVALID.
            var category = (BuiltInCategory)(element.Category?.Id.GetIDValue() ?? (long)BuiltInCategory.INVALID);
            // Falls back to the element's own name when its type is missing or is not an
            // ElementType.
            return new FamilyTypeModel(type?.FamilyName ?? element.Name, category, category.GetTitle(element.Document))
            {
                Linked = element.Document.IsLinked
            };
        }

        public static string GetTypeName(this Element element)
        {
            // Gives an empty string when the type id resolves to no element.
            return element.Document.GetElement(element.GetTypeId())?.Name ?? string.Empty;
        }

        /// <summary>
        /// Pinned elements and elements of linked models cannot be moved by the arrangement.
        /// </summary>
        public static bool CanBeLocked(this Element element)
        {
            return element.Pinned || element.Document.IsLinked;
        }

        /// <summary>
        /// The center line of a duct or pipe in the view: a point reference when it runs along the
        /// view direction, otherwise a line reference projected on the view plane.
        /// </summary>
        public static IEnumerable<IReference> GetDuctPipeCenterLineReference(this Element element, View view)
        {
            return GetCenterLineReferences(element, view,
                reference => new DuctPipeVerticalLineReference(element, reference),
                reference => new DuctPipeCenterLineReference(element, reference));
        }

        /// <summary>
        /// The center line of a cable tray, conduit, fabrication part or framing member in the view.
        /// </summary>
        public static IEnumerable<IReference> GetLinearCenterLineReference(this Element element, View view)
        {
            return GetCenterLineReferences(element, view,
                reference => new PointReference(element, reference),
                reference => new LineReference(element, reference));
        }

        private static IEnumerable<IReference> GetCenterLineReferences(Element element, View view,
            Func<Reference, PointReference> createPoint, Func<Reference, LineReference> createLine)
        {
            // This is an iterator, so nothing runs until the result is enumerated. Only elements
            // located by a straight line yield a reference; all other elements yield none.
            if (element.Location is not LocationCurve { Curve: Line line }) yield break;

            // A location line without its own reference falls back to a reference to the whole
            // element.
            var reference = line.Reference ?? new Reference(element);
            // The line is parallel or anti-parallel to the view direction within 0.001; for
            // example, |(0,0,1)·(0,0,−1)| = 1. Such an element shows as a point, so a point
            // reference at the line's origin is returned.
            if (Math.Abs(line.Direction.DotProduct(view.ViewDirection)).IsAlmostEqual(1))
            {
                var point = createPoint(reference);
                point.Origin = line.Origin;
                yield return point;
                yield break;
            }

            var projected = line.LineReferenceOnPlane(view.CreatePlane());
            if (!projected.IsValid) yield break;
            var centerLine = createLine(reference);
            centerLine.Direction = projected.Direction;
            // The line reference sits at the midpoint of the two projected ends and takes the
            // projected direction and end points.
            centerLine.Origin = (projected.Points[0] + projected.Points[1]) / 2;
            centerLine.Points = projected.Points;
            yield return centerLine;
        }
    }
}
