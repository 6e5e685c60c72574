/*
 * Curve helpers: one returns the set comparison result of two curves together with their
 * intersection points, and the other cuts a curve into pieces between given points.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace RalviNix.SmartAnnotation.Extensions;

internal static class CurveExtensions
{
    public static SetComparisonResult IntersectWith(this Curve curve,
                                                    Curve other,
                                                    out List<XYZ> intersectionPoints)
    {
        intersectionPoints = new List<XYZ>();

        using CurveIntersectResult result = curve.Intersect(other, CurveIntersectResultOption.Detailed);

        // A null result counts as Disjoint. Points are gathered only for Overlap, so every other
        // result leaves the list empty.
        if (result is null) return SetComparisonResult.Disjoint;

        var compareResult = result.Result;

        if (compareResult is SetComparisonResult.Overlap)
        {
             foreach (CurveOverlapPoint point in result.GetOverlaps())
            {
                intersectionPoints.Add(point.Point);
            }
        }

        return compareResult;
    }

    public static List<Curve> SplitCurve(this Curve curve, List<XYZ> splitPoints)
    {
        if ((curve is Ellipse || curve is Arc) && curve.IsClosed)
            throw new Exception("IntersectionSplits are not Supported for Closed Ellipse or Spiral Arc");

        List<Curve> result = new();

        // Split points are projected onto the curve and sorted by parameter, and each consecutive
        // pair becomes one segment. Points at parameters 0, 2 and 5 give [0,2] and [2,5], while
        // fewer than two points give an empty list.
        var orderedList = splitPoints.Select(x =>
                                                  curve.Project(x).Parameter)
                                              .OrderBy(param => param).ToList();


        for (int i = 0; i < orderedList.Count - 1; i++)
        {
            var t = (orderedList[i] + orderedList[i + 1]) / 2;

            // Pairs whose midpoint parameter is not inside the curve, or whose MakeBound fails,
            // are skipped.
            if (!curve.IsInside(t))
            {
                continue;
            }

            try
            {
                var clone = curve.Clone();
                clone.MakeBound(orderedList[i], orderedList[i + 1]);
                result.Add(clone);
            }
            catch
            {
                continue;
            }
        }

        return result;
    }
}
