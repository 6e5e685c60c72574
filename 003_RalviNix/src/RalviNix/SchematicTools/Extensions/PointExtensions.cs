using System;
using System.Windows;

namespace RalviNix.SchematicTools.Extensions
{
    public static class PointExtensions
    {
        /// <summary>
        /// The result is a true length only when the plane normal has unit length; otherwise it is
        /// scaled by the normal's length.
        /// </summary>
        public static double SignedDistanceTo(this Autodesk.Revit.DB.Plane plane, Autodesk.Revit.DB.XYZ p)
        {
            // The complete space is divided into two parts, the half-space
            // on the front side of the plane into which the normal vector
            // points, and the half-space on the back side, which does not
            // contain the normal vector. If the distance is positive,
            // the point is considered to be on the front side of the plane,
            // and on its back side if the distance is negative.

            // The vector between the origin and the point to be considered.

            var d = p - plane.Origin;
            return plane.Normal.DotProduct(d); // Projection on the normal vector.
        }

        public static Autodesk.Revit.DB.XYZ ProjectOnto(this Autodesk.Revit.DB.Plane plane, Autodesk.Revit.DB.XYZ p)
        {
            var distance = plane.SignedDistanceTo(p);
            // Moving the point back along the normal by its signed distance lands it on the plane.
            // Example: normal (0,0,1) through the origin, point (2,3,5) gives distance 5 and
            // projection (2,3,0).
            return p - distance * plane.Normal;
        }

        /// <summary>
        /// Both bounds are exclusive and their order does not matter, so 5.IsBetween(10, 0) is true
        /// while 0.IsBetween(0, 10) is false.
        /// </summary>
        public static bool IsBetween(this double number, double a, double b)
        {
            if (a > b)
            {
                return (b < number) && (number < a);
            }
            else
            {
                return (a < number) && (number < b);
            }
        }

        /// <summary>
        /// The threshold is inclusive: a difference of exactly 0.00001 still counts as equal.
        /// </summary>
        public static bool IsAlmostEqual(this double a, double b, double threshold = 0.00001)
        {
            return Math.Abs(a - b) <= threshold;
        }

        public static bool IsAlmostEqual(this float a, float b, double threshold = 0.00001)
        {
            return Math.Abs(a - b) <= threshold;
        }

        public static bool IsZero(this double a)
        {
            return IsAlmostEqual(a, 0, 0.00001);
        }
    }
}
