/*
 * Geometry helpers over bounding boxes: the midpoint of a Revit box, a containment test done in
 * the box's local frame that can skip one axis, and the eight corner points of a model BoundingBox
 * built from its Min and Max.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;
using BoundingBoxRevit = Autodesk.Revit.DB.BoundingBoxXYZ;

namespace RalviNix.SmartAnnotation.Extensions;

internal static class BoundingBoxExtensions
{
    public static XYZ Center(this BoundingBoxRevit boundingBox)
    {
        // Averages Min and Max as stored, so the centre is in the box's own coordinates; Transform
        // is not applied.
        return (boundingBox.Min + boundingBox.Max) / 2.0;
    }

    public static bool IsPointInsideBoundingBox(this BoundingBoxRevit bbox, XYZ point, XYZ? ignoreDirection = null)
    {
        if (bbox == null || point == null)
            return false;

        // The point is brought into the box's local frame, and the bounds are inclusive. With
        // ignoreDirection, the local axis most parallel to it is not tested, and ties favour X,
        // then Y. For an identity box and a direction of (0,0,1), only X and Y are compared, so a
        // point at any height counts as inside.
        Transform transform = bbox.Transform.Inverse;
        XYZ pointInLocalSpace = transform.OfPoint(point);

        bool checkX = true;
        bool checkY = true;
        bool checkZ = true;

        if (ignoreDirection != null)
        {
            XYZ localIgnoreDirection = transform.OfVector(ignoreDirection).Normalize();

            double dotX = Math.Abs(localIgnoreDirection.DotProduct(XYZ.BasisX));
            double dotY = Math.Abs(localIgnoreDirection.DotProduct(XYZ.BasisY));
            double dotZ = Math.Abs(localIgnoreDirection.DotProduct(XYZ.BasisZ));

            if (dotX >= dotY && dotX >= dotZ) checkX = false;
            else if (dotY >= dotX && dotY >= dotZ) checkY = false;
            else checkZ = false;
        }

        return (!checkX || (pointInLocalSpace.X >= bbox.Min.X && pointInLocalSpace.X <= bbox.Max.X)) &&
               (!checkY || (pointInLocalSpace.Y >= bbox.Min.Y && pointInLocalSpace.Y <= bbox.Max.Y)) &&
               (!checkZ || (pointInLocalSpace.Z >= bbox.Min.Z && pointInLocalSpace.Z <= bbox.Max.Z));
    }


    public static IList<XYZ> GetPoints(this BoundingBox? boundingBox)
    {
        if (boundingBox is null) return new List<XYZ>();

        // No transform is applied here; the corners come straight from Min and Max.
        List<XYZ> xyzs = GetBottomPoints(boundingBox.Min, boundingBox.Max)
                         .Union(GetTopPoints(boundingBox.Min, boundingBox.Max))
                         .ToList();

        return xyzs.ToList();
    }

    private static IList<XYZ> GetBottomPoints(XYZ minPoint, XYZ maxPoint)
    {
        // Builds the four corners at min's Z from the plan diagonal. For min (0,0,0) and max
        // (4,3,2), the angle is about 36.87 degrees and the distance is 5, giving (0,0,0),
        // (4,0,0), (0,3,0) and (4,3,0).
        var angle = XYZ.BasisX.AngleOnPlaneTo(maxPoint.Subtract(minPoint).Normalize(), XYZ.BasisZ);

        var maxPointOfx = new XYZ(maxPoint.X,
                                  maxPoint.Y, minPoint.Z);

        var distance = minPoint.DistanceTo(maxPointOfx);

        var deltaXDist = distance * Math.Cos(angle);
        var pointOrigX = minPoint.Add(XYZ.BasisX.Normalize().Multiply(deltaXDist));

        deltaXDist = distance * Math.Sin(angle);
        var pointOrigY = minPoint.Add(XYZ.BasisY.Normalize().Multiply(deltaXDist));

        return new List<XYZ>
        {
            minPoint,
            pointOrigX,
            pointOrigY,
            maxPointOfx
        };
    }

    private static IList<XYZ> GetTopPoints(XYZ minPoint, XYZ maxPoint)
    {
        // Swapping the arguments runs the same construction from max at max's Z. The example above
        // gives (4,3,2), (0,3,2), (4,0,2) and (0,0,2).
        return GetBottomPoints(maxPoint, minPoint);
    }
}
