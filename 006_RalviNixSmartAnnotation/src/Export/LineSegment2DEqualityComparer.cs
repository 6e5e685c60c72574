using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Export
{
    /// <summary>
    /// Two segments are equal when their ends match in X and Y (Z ignored), in either order, to
    /// six decimals.
    /// </summary>
    internal class LineSegment2DEqualityComparer : IEqualityComparer<LineSegmentRecord>
    {
        private const int Digits = 6;

        public bool Equals(LineSegmentRecord x, LineSegmentRecord y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (x is null || y is null) return false;
            return (Same(x.Start, y.Start) && Same(x.End, y.End)) || (Same(x.Start, y.End) && Same(x.End, y.Start));
        }

        public int GetHashCode(LineSegmentRecord obj)
        {
            // Symmetric in the two ends, so reversed segments hash alike.
            return Hash(obj.Start) ^ Hash(obj.End);
        }

        private static bool Same(XYZ a, XYZ b)
        {
            return Math.Round(a.X, Digits) == Math.Round(b.X, Digits) && Math.Round(a.Y, Digits) == Math.Round(b.Y, Digits);
        }

        private static int Hash(XYZ point)
        {
            unchecked
            {
                return Math.Round(point.X, Digits).GetHashCode() * 397 ^ Math.Round(point.Y, Digits).GetHashCode();
            }
        }
    }
}
