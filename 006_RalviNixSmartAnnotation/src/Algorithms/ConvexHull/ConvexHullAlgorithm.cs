using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;

namespace RalviNix.SmartAnnotation.Algorithms.ConvexHull
{
    /// <summary>
    /// Outline of a point cloud seen on a plane: points are projected to the plane's UV, their 2D
    /// convex hull is taken, and the hull is lifted back onto the plane.
    /// </summary>
    public static class ConvexHullAlgorithm
    {
        public class PlaneProjector
        {
            private readonly ViewPlane _plane;

            public PlaneProjector(ViewPlane plane)
            {
                _plane = plane;
            }

            public UV Project(XYZ point)
            {
                var v = point - _plane.Origin;
                return new UV(v.DotProduct(_plane.XVec), v.DotProduct(_plane.YVec));
            }

            public XYZ Unproject(UV point)
            {
                return _plane.Origin + _plane.XVec * point.U + _plane.YVec * point.V;
            }
        }

        /// <summary>
        /// Monotone chain: the hull comes counter-clockwise, without repeating its first point;
        /// points closer than the tolerance count as one and collinear points on an edge are dropped.
        /// </summary>
        public static class ConvexHull2DAlgorithm
        {
            public static List<UV> Create(IList<UV> points, double tolerance)
            {
                var sorted = new List<UV>();
                foreach (var p in points.OrderBy(p => p.U).ThenBy(p => p.V))
                {
                    if (sorted.Count == 0 || sorted[sorted.Count - 1].DistanceTo(p) > tolerance)
                        sorted.Add(p);
                }
                if (sorted.Count < 3) return sorted;

                var hull = new List<UV>();
                for (var pass = 0; pass < 2; pass++)
                {
                    var start = hull.Count;
                    foreach (var p in sorted)
                    {
                        while (hull.Count >= start + 2 && Cross(hull[hull.Count - 2], hull[hull.Count - 1], p) <= tolerance * tolerance)
                            hull.RemoveAt(hull.Count - 1);
                        hull.Add(p);
                    }
                    hull.RemoveAt(hull.Count - 1);
                    sorted.Reverse();
                }
                return hull;
            }

            private static double Cross(UV o, UV a, UV b)
            {
                return (a.U - o.U) * (b.V - o.V) - (a.V - o.V) * (b.U - o.U);
            }
        }
    }
}
