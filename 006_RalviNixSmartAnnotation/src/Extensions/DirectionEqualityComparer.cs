/*
 * Compares directions as unoriented axes. Two vectors are equal when parallel or opposite, with
 * the absolute dot product of their unit vectors within 0.001 of 1, and two zero vectors are also
 * equal.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Extensions
{
    internal class DirectionEqualityComparer : IEqualityComparer<XYZ>
    {
        public bool Equals(XYZ x, XYZ y)
        {
            if (x.IsZeroLength() && y.IsZeroLength())
                return true;

            return Math.Abs(x.Normalize().DotProduct(y.Normalize())).IsAlmostEqual(1, 0.001);
        }

        public int GetHashCode(XYZ obj)
        {
            var nx = obj.Normalize();

            return new XYZEqualityComparer(1e-9).GetHashCode(nx.CorrectDirectionVector());
        }
    }
}
