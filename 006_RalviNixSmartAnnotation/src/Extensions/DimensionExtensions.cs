/*
 * Geometry helpers for dimension work in a view. They classify a curve or direction as horizontal
 * or vertical against the view's axes. They measure distances between line and point references
 * after dropping points onto the view plane, so depth along the view direction does not count. The
 * IReference overloads dispatch on whether each side is a line or a point reference and throw on
 * any other pairing. CalculateTargetLocation tells whether a target lies above or below a source
 * in the view, and that location feeds the point-to-point case of PerpendicularDistanceTo.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Constant;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Properties;
using RalviNix.SmartAnnotation.Models.ElementReference;
using RalviNix.SmartAnnotation.Services;
using System;
using System.Linq;

namespace RalviNix.SmartAnnotation.Extensions
{
    internal static class DimensionExtensions
    {
        public static void SetLeader(this Dimension dimension, Boolean hasLeader)
        {
            dimension.HasLeader = hasLeader;
        }

        #region General Method

        /// <summary>
        /// Identify curve orientation. Horizontal, Vertical or None
        /// </summary>
        public static ElementOrientation GetOrientation(this Curve curve, View view)
        {
            // Only straight lines are classified; arcs and other curves report None without their
            // shape being examined.
            if (curve is Line line)
                return line.Direction.GetOrientation(view);

            return ElementOrientation.None;
        }

        /// <summary>
        /// Identify Orientation. Horizontal, Vertical or None
        /// </summary>
        public static ElementOrientation GetOrientation(this XYZ direction, View view)
        {
            // AngleOnPlaneTo gives the angle about the view direction in radians from 0 to 2π;
            // after conversion both angles lie in 0–360 degrees.
            var angle1 = direction.AngleOnPlaneTo(view.RightDirection, view.ViewDirection) * 180.0 / Math.PI;
            var angle2 = direction.AngleOnPlaneTo(view.UpDirection, view.ViewDirection) * 180.0 / Math.PI;

            // Horizontal means within 45° either way of the right axis or its reverse, using the
            // bands 0–45, 135–225 and 315–360. A direction 30° off the right axis gives angle1 =
            // 30 and is horizontal. The same bands measured against the up axis decide vertical.
            var isHorizontal = angle1 <= 45;
            isHorizontal |= angle1 >= 135 && angle1 <= 225;
            isHorizontal |= angle1 >= 315;

            var isVertical = angle2 <= 45;
            isVertical |= angle2 >= 135 && angle2 <= 225;
            isVertical |= angle2 >= 315;

            // Horizontal is tested first, so an exact 45° diagonal, which matches both tests, is
            // Horizontal. For a direction in the view plane the up axis is 90° from the right
            // axis, so a direction outside the horizontal bands lands in a vertical band.
            if (isHorizontal)
                return ElementOrientation.Horizontal;
            else if (isVertical)
                return ElementOrientation.Vertical;
            return ElementOrientation.None;
        }

        public static Transform CalculateDimensionTransform(this Dimension dimension, View view)
        {
            var geometryCurve = dimension.Curve;
            // A dimension without a curve gives the caller null instead of an exception.
            if (geometryCurve == null)
                return null;

            return geometryCurve.CalculateCurveTransform(view);
        }

        #endregion

        #region Distance and Projection

        /// <summary>
        /// Distance measured across the dimension line. It throws when a is neither a line nor a
        /// point reference, or when b is neither.
        /// </summary>
        public static double PerpendicularDistanceTo(this IReference a,
            IReference b,
            View view,
            ReferenceLocation referenceLocation,
            XYZ dimDirection)
        {
            if (a is ILineReference lineReferenceA)
            {
                if (b is ILineReference lineReferenceB)
                    return lineReferenceA.PerpendicularDistanceTo(lineReferenceB, view);
                if (b is IPointReference pointReferenceB)
                    return lineReferenceA.PerpendicularDistanceTo(pointReferenceB, view);
            }
            else if (a is IPointReference pointReferenceA)
            {
                if (b is ILineReference lineReferenceB)
                    return pointReferenceA.PerpendicularDistanceTo(lineReferenceB, view);
                if (b is IPointReference pointReferenceB)
                {
                    // Only the point-to-point case uses the location. The dimension direction is
                    // made positive in the view for an Above target and negative for a Below one;
                    // with None it is used as given.
                    switch (referenceLocation)
                    {
                        case ReferenceLocation.Above:
                            dimDirection = dimDirection.SetVectorPositive(view, false);
                            break;
                        case ReferenceLocation.Below:
                            dimDirection = dimDirection.SetVectorPositive(view, true);
                            break;
                    }
                    return pointReferenceA.PerpendicularDistanceTo(pointReferenceB, view, dimDirection);
                }
            }

            throw new Exception(Resources.InvalidReferenceType);
        }

        /// <summary>
        /// Only the first point of A is used. It is projected onto the infinite line through B's
        /// origin along B's direction, and the gap is measured in the view plane, so for parallel
        /// lines this is their separation.
        /// </summary>
        public static Double PerpendicularDistanceTo(this ILineReference refLineA, ILineReference refLineB, View view)
        {
            var viewPlane = view.CreatePlane();

            var pointA = refLineA.Points[0];

            var projectedPoint = Line.CreateUnbound(refLineB.Origin, refLineB.Direction).Project(pointA).XYZPoint;

            return projectedPoint.DistanceOnPlane(pointA, viewPlane);
        }

        /// <summary>
        /// B's origin is projected onto A's infinite line, giving the point's offset from that line
        /// as seen in the view.
        /// </summary>
        public static Double PerpendicularDistanceTo(this ILineReference refLineA, IPointReference refPointB, View view)
        {
            var viewPlane = view.CreatePlane();

            var pointB = refPointB.Origin;
            var projectedPoint = Line.CreateUnbound(refLineA.Origin, refLineA.Direction).Project(pointB).XYZPoint;

            return projectedPoint.DistanceOnPlane(pointB, viewPlane);
        }

        /// <summary>
        /// The line-to-point case with the roles swapped: A's origin is projected onto B's infinite
        /// line.
        /// </summary>
        public static Double PerpendicularDistanceTo(this IPointReference refPointA, ILineReference refLineB, View view)
        {
            var viewPlane = view.CreatePlane();
            var pointA = refPointA.Origin;
            var projectedPoint = Line.CreateUnbound(refLineB.Origin, refLineB.Direction).Project(pointA).XYZPoint;

            return projectedPoint.DistanceOnPlane(pointA, viewPlane);
        }

        /// <summary>
        /// Only the part of the A-to-B offset that runs along direction counts. With A at (0,0,0),
        /// B at (3,4,0), direction (1,0,0) and a plan view, B projects to (3,0,0) and the result is
        /// 3.
        /// </summary>
        public static Double PerpendicularDistanceTo(this IPointReference refPointA,
            IPointReference refPointB,
            View view,
            XYZ direction)
        {
            var viewPlane = view.CreatePlane();
            var pointA = refPointA.Origin;

            var projectedPoint = Line
                .CreateUnbound(refPointA.Origin, direction)
                .Project(refPointB.Origin)
                .XYZPoint;

            return pointA.DistanceOnPlane(projectedPoint, viewPlane);
        }

        /// <summary>
        /// Unlike PerpendicularDistanceTo, the line cases here measure to bounded segments, so
        /// projections stop at segment ends. Dispatch and the exception on other pairings are the
        /// same.
        /// </summary>
        public static Double DistanceTo(this IReference a, IReference b, View view)
        {
            if (a is ILineReference lineReferenceA)
            {
                if (b is ILineReference lineReferenceB)
                    return lineReferenceA.DistanceTo(lineReferenceB, view);
                if (b is IPointReference pointReferenceB)
                    return lineReferenceA.DistanceTo(pointReferenceB, view);
            }
            else if (a is IPointReference pointReferenceA)
            {
                if (b is ILineReference lineReferenceB)
                    return pointReferenceA.DistanceTo(lineReferenceB, view);
                if (b is IPointReference pointReferenceB)
                    return pointReferenceA.DistanceTo(pointReferenceB, view);
            }

            throw new Exception(Resources.InvalidReferenceType);
        }

        /// <summary>
        /// The result is not normalised. Its length is the point's distance from A's line times the
        /// length of A's direction, and its direction tells which side of the line the point is on.
        /// </summary>
        public static XYZ CrossProduct(this ILineReference refLineA, IPointReference pointReferenceB)
        {
            return refLineA.Direction.CrossProduct(pointReferenceB.Origin - refLineA.Origin);
        }

        /// <summary>
        /// The sample point is the foot of A's origin on B's infinite line, so for parallel lines
        /// the second vector runs straight from A to B.
        /// </summary>
        public static XYZ CrossProduct(this ILineReference refLineA, ILineReference lineReferenceB)
        {
            var lineB = Line.CreateUnbound(lineReferenceB.Origin, lineReferenceB.Direction);
            var projectedPointOnLineB = lineB.Project(refLineA.Origin).XYZPoint;

            return refLineA.Direction.CrossProduct(projectedPointOnLineB - refLineA.Origin);
        }

        public static XYZ CrossProduct(this ILineReference refLineA, IReference referenceB)
        {
            if (referenceB is ILineReference lineReferenceB)
                return refLineA.CrossProduct(lineReferenceB);
            if (referenceB is IPointReference pointReferenceB)
                return refLineA.CrossProduct(pointReferenceB);

            // Any other reference kind yields a zero vector instead of throwing, unlike the
            // distance dispatchers.
            return XYZ.Zero;
        }

        public static Double DistanceTo(this ILineReference refLineA, ILineReference refLineB, View view)
        {
            var viewPlane = view.CreatePlane();
            // Despite the name, this holds the smallest distance found so far. If A has no points,
            // double.MaxValue is returned.
            var maxDistance = double.MaxValue;

            var refLineBStart = refLineB.Points[0];
            var refLineBEnd = refLineB.Points.Last();

            // Line.CreateBound rejects curves at or below Revit's short-curve tolerance, so a
            // degenerate B is reported with LineTooShort first.
            if (refLineBStart.DistanceTo(refLineBEnd) <= RevitApplication.ShortCurveTolerance)
            {
                throw new Exception(Resources.LineTooShort);
            }

            // The line is bound, so Project clamps to B's ends. For A points (0,0) and (10,0)
            // against B from (0,5) to (4,5), the distances are 5 and about 7.8, and 5 is returned.
            var unBoundLineB = Line.CreateBound(refLineBStart, refLineBEnd);

            foreach (var point in refLineA.Points)
            {
                var projectedPoint = unBoundLineB.Project(point).XYZPoint;
                var distance = point.DistanceOnPlane(projectedPoint, viewPlane);
                if (distance < maxDistance)
                {
                    maxDistance = distance;
                }
            }

            return maxDistance;
        }

        /// <summary>
        /// Only the first two points of A are used, not the last point as in the line-to-line case.
        /// </summary>
        public static Double DistanceTo(this ILineReference refLineA, XYZ refPointB, View view)
        {
            var viewPlane = view.CreatePlane();
            var startPointOfRefA = refLineA.Points[0];
            var endPointOfRefA = refLineA.Points[1];

            // check if too short for the boundline
            if (startPointOfRefA.DistanceTo(endPointOfRefA) <= RevitApplication.ShortCurveTolerance)
            {
                // A segment this short can't be built, so it is treated as the point at its start.
                return refPointB.DistanceOnPlane(startPointOfRefA, viewPlane);
            }

            // The line is bound, so the projection clamps to the segment. For A from (0,0) to
            // (10,0) and the point (15,3), the nearest point is (10,0) and the distance is about
            // 5.83.
            var unBoundLineA = Line.CreateBound(refLineA.Points[0], refLineA.Points[1]);
            var pointOnLine = unBoundLineA.Project(refPointB).XYZPoint;
            return refPointB.DistanceOnPlane(pointOnLine, viewPlane);
        }

        public static Double DistanceTo(this ILineReference refLineA, IPointReference refPointB, View view)
        {
            return refLineA.DistanceTo(refPointB.Origin, view);
        }

        public static Double DistanceTo(this IPointReference refPointA, ILineReference refLineB, View view)
        {
            // Distance is symmetric, so this reuses the line-to-point version.
            return refLineB.DistanceTo(refPointA, view);
        }

        public static Double DistanceTo(this IPointReference refPointA, IPointReference refPointB, View view)
        {
            var viewPlane = view.CreatePlane();
            return refPointA.Origin.DistanceOnPlane(refPointB.Origin, viewPlane);
        }

        public static Double DistanceOnPlane(this XYZ pointA, XYZ pointB, ViewPlane plane)
        {
            // Both points go onto the plane before measuring, so only their separation within the
            // plane counts.
            return plane.ProjectOnto(pointA).DistanceTo(plane.ProjectOnto(pointB));
        }

        #endregion

        public static ElementReferenceType ToReferenceType(this DimensionPlacement dimensionPlacement)
        {
            switch (dimensionPlacement)
            {
                case DimensionPlacement.CenterLine:
                    return ElementReferenceType.CenterLine;
                case DimensionPlacement.Face:
                    return ElementReferenceType.Face;
                case DimensionPlacement.InteriorFace:
                    return ElementReferenceType.InteriorFace;
                case DimensionPlacement.ExteriorFace:
                    return ElementReferenceType.ExteriorFace;
                case DimensionPlacement.ObjectCenter:
                    return ElementReferenceType.ObjectCenter;
                // Upper and Lower are measured as CenterLine, and Opening as Face.
                case DimensionPlacement.Upper:
                case DimensionPlacement.Lower:
                    return ElementReferenceType.CenterLine;
                case DimensionPlacement.Opening:
                    return ElementReferenceType.Face;
                default:
                    // Any unlisted placement throws rather than falling back to a default.
                    throw new ArgumentOutOfRangeException(nameof(dimensionPlacement), dimensionPlacement, null);
            }
        }

        /// <summary>
        /// The result depends on the direction from the source origin to the target, projected into
        /// the view and tested for positivity. For a line target the point used is the foot of the
        /// perpendicular on the infinite line through the line's first and last points; for a point
        /// target it is the target's origin.
        /// </summary>
        public static ReferenceLocation CalculateTargetLocation(this IReference source,
            IReference target,
            View view)
        {
            XYZ sourcePoint = source.Origin;

            XYZ targetPoint = null;

            if (target is ILineReference targetLine)
            {
                var projectedPoint = ProjectPointToLine(sourcePoint, targetLine.Points.First(), targetLine.Points.Last());
                targetPoint = projectedPoint - sourcePoint;
            }
            else if (target is IPointReference targetPointRef)
            {
                targetPoint = targetPointRef.Origin - sourcePoint;
            }

            if (targetPoint != null)
            {
                var normalizedDirection = targetPoint.Normalize();
                var projectedDirection = normalizedDirection.ProjectDirectionVectorToView(view);
                var isTargetAbove = projectedDirection.IsVectorPositive(view);

                return isTargetAbove ? ReferenceLocation.Above : ReferenceLocation.Below;
            }

            // Reached only when the target is neither a line nor a point reference.
            return ReferenceLocation.None;
        }

        /// <summary>
        /// The projection is unbounded and not clamped to the segment. For start (0,0,0), end
        /// (10,0,0) and point (3,4,0), the unit axis is (1,0,0), the dot product is 3 and the
        /// result is (3,0,0). The point (15,4,0) gives (15,0,0).
        /// </summary>
        public static XYZ ProjectPointToLine(XYZ point, XYZ lineStart, XYZ lineEnd)
        {
            XYZ vectorAB = lineEnd - lineStart;
            XYZ vectorAP = point - lineStart;
            XYZ unitAB = vectorAB.Normalize();

            var dotProduct = unitAB.DotProduct(vectorAP);

            return lineStart + (unitAB.Multiply(dotProduct));
        }
    }
}
