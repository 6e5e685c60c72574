/*
 * Point-in-area test by ray casting. A ray along +X from the point is intersected with every
 * boundary curve of the area, and an odd count of distinct crossings means inside. A point that
 * lies on a boundary curve returns allowPointOnEdge at once. A null area or an area with no
 * boundary returns false.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Extensions;

public static class SpatialExtensions
{
  public static bool IsPointInsideArea(this Area area, XYZ point, bool allowPointOnEdge = false)
  {
    if (area is null) return false;
    var rayDirection = XYZ.BasisX; // cast a ray in X+ direction
    var infiniteRay = Line.CreateUnbound(point, rayDirection);
    var bOption = new SpatialElementBoundaryOptions();
    var boundarySegments = area.GetBoundarySegments(bOption);

    if (boundarySegments == null || boundarySegments.Count == 0) return false;

    // The comparer merges hits shared by neighbouring segments. For example, a ray through a
    // corner where two segments meet counts once.
    var intersections = new HashSet<XYZ>(new XYZEqualityComparer());

    foreach (var segmentList in boundarySegments)
    {
      foreach (var seg in segmentList)
      {
        var curve = seg.GetCurve();
        if (curve is null) continue;

        if (point.IsPointOnCurve(curve))
        {
          return allowPointOnEdge;
        }

        if (curve.IntersectWith(infiniteRay, out var results) == SetComparisonResult.Overlap)
        {
          // The unbound line extends in both directions, so only hits with X greater than the
          // point's X are counted.
          intersections.UnionWith(results.Where(p => p.X > point.X));
        }
      }
    }

    // Count how many *unique* intersection points there are
    int crossingCount = intersections.Count;

    // Odd = inside, Even = outside
    return crossingCount % 2 == 1;
  }
}
