/*
 * Point comparer that treats XYZ values as equal within a tolerance. SpatialExtensions uses it so
 * a HashSet collapses nearly identical intersection points.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Extensions;

public class XYZEqualityComparer : IEqualityComparer<XYZ>
{
  private readonly double _tolerance;

  public XYZEqualityComparer(double tolerance = 1e-9)
  {
    _tolerance = tolerance;
  }

  public bool Equals(XYZ x, XYZ y)
  {
    // Null is never equal to anything, not even to another null.
    if (x == null || y == null) return false;
    return x.IsAlmostEqualTo(y, _tolerance);
  }

  /// <summary>
  /// Hashes the coordinates after rounding each one to a multiple of the tolerance, so points that
  /// round the same way share a hash.
  /// </summary>
  public int GetHashCode(XYZ obj)
  {
    if (obj == null) return 0;

    // Round coordinates to tolerance to create a consistent hash
    double roundedX = RoundToTolerance(obj.X, _tolerance);
    double roundedY = RoundToTolerance(obj.Y, _tolerance);
    double roundedZ = RoundToTolerance(obj.Z, _tolerance);

    // Combine the rounded values to produce a hash code
    unchecked
    {
      int hash = 17;
      hash = hash * 23 + roundedX.GetHashCode();
      hash = hash * 23 + roundedY.GetHashCode();
      hash = hash * 23 + roundedZ.GetHashCode();
      return hash;
    }
  }

  private double RoundToTolerance(double value, double tolerance)
  {
    // A zero or negative tolerance leaves the value unrounded.
    if (tolerance <= 0) return value;
    // For example, with a tolerance of 0.5, the value 1.2 gives Math.Round(2.4) = 2, which becomes
    // 1.0.
    return Math.Round(value / tolerance) * tolerance;
  }
}
