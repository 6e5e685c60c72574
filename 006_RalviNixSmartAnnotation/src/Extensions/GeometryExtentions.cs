using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities;

namespace RalviNix.SmartAnnotation.Extensions
{
    internal static class GeometryExtentions
    {
        internal static UV CorrectDirectionVector(this UV direction)
        {
            var epsilon = 1e-2;
            

            // A direction is turned to point +U. When it is almost perpendicular to U, it is
            // turned to point +V, so opposite vectors give the same result.
            if (direction.DotProduct(UV.BasisU) < -epsilon)
                direction *= -1;
            else if (PointExtensions.IsAlmostEqual(direction.DotProduct(UV.BasisU), 0, 0.001) &&
                     direction.DotProduct(UV.BasisV) < -epsilon)
                direction *= -1;
            return direction;
        }

        internal static XYZ CorrectDirectionVector(this XYZ direction)
        {
            var epsilon = 1e-2;

            // This works like the UV overload with a third tie-break on Z. For example (0,0,-1)
            // becomes (0,0,1).
            if (direction.DotProduct(XYZ.BasisX) < -epsilon)
                direction *= -1;
            else if (PointExtensions.IsAlmostEqual(direction.DotProduct(XYZ.BasisX), 0, 0.001) &&
                     direction.DotProduct(XYZ.BasisY) < -epsilon)
                direction *= -1;
            else if (PointExtensions.IsAlmostEqual(direction.DotProduct(XYZ.BasisX), 0, 0.001) && 
                     PointExtensions.IsAlmostEqual(direction.DotProduct(XYZ.BasisY), 0, 0.001) &&
                     direction.DotProduct(XYZ.BasisZ) < -epsilon)
                direction *= -1;
            return direction;
        }

        internal static XYZ CorrectUpDirectionVector(this XYZ direction, View view)
        {
            var epsilon = 1e-2;

            // A vector that is almost perpendicular to Up is left as it is, within a tolerance of
            // 0.01.
            if (direction.DotProduct(view.UpDirection) < -epsilon)
                direction *= -1;
            return direction;
        }

        internal static XYZ CorrectDirectionVector(this XYZ direction, View view)
        {
            var epsilon = 1e-2;

            // The vector is made to point toward the view's right, or upward when it is almost
            // perpendicular to Right.
            if (direction.DotProduct(view.RightDirection) < -epsilon)
                direction *= -1;
            else if (PointExtensions.IsAlmostEqual(direction.DotProduct(view.RightDirection), 0, 0.001) &&
                     direction.DotProduct(view.UpDirection) < -epsilon)
                direction *= -1;
            return direction;
        }      

        internal static XYZ ProjectDirectionVectorToView(this XYZ direction, View view)
        {
            // The component along the view direction is removed. A vector parallel to the view
            // direction becomes zero before Normalize.
            var directionDotViewDirection = direction.DotProduct(view.ViewDirection);
            var depthToSubtract = view.ViewDirection * directionDotViewDirection;
            return (direction - depthToSubtract).Normalize();
        }

        /// <summary>
        /// Checks whether the view direction in conjunction with a projected up direction, 
        /// lets us end up to the next vector in positive direction
        /// </summary>
        /// <param name="vectorToTarget"></param>
        /// <param name="view"></param>
        /// <returns></returns>
        internal static bool IsVectorPositive(this XYZ vectorToTarget, View view)
        {
            // Get view plane directions
            var viewDirection = (view.UpDirection - view.RightDirection).Normalize();

            // Compute alignment with the upDirection
            var dot = vectorToTarget.DotProduct(viewDirection);

            // Vectors perpendicular to the diagonal, such as up-right ones, are judged by the Up
            // direction alone.
            if (PointExtensions.IsAlmostEqual(dot, 0, 0.001))
            {
                return vectorToTarget.DotProduct(view.UpDirection) > 0;
            }
            
            return dot > 0;
        }

        /// <summary>
        /// Flips the given direction vector depending on its orientation relative to the view
        /// and the setNegative flag.
        /// </summary>
        /// <param name="vectorToTarget">Direction vector</param>
        /// <param name="view">Revit view context</param>
        /// <param name="setNegative"></param>
        /// <returns>The direction vector, either as is or flipped</returns>
        internal static XYZ SetVectorPositive(this XYZ vectorToTarget, View view , bool setNegative = false)
        {
            // Get view plane directions
            var viewDirection = (view.UpDirection - view.RightDirection).Normalize();

            // Compute alignment with the upDirection
            var dot = vectorToTarget.DotProduct(viewDirection);


            // Check if vector is not aligning at all so
            // we define a "positive" one ourselves
            bool isPositive;
            if (PointExtensions.IsAlmostEqual(dot, 0, 0.001))
            {
                var dot2 = vectorToTarget.DotProduct(view.UpDirection);
                isPositive = dot2 > 0;
                // With setNegative false, a vector counted as negative is negated; with
                // setNegative true, one counted as positive is.
                return setNegative == isPositive ? vectorToTarget.Negate() : vectorToTarget;
            }
            isPositive = dot > 0;

            // Return vector flipped
            return setNegative == isPositive ? vectorToTarget.Negate() : vectorToTarget;
        }


        /// <summary>
        /// Projects a given XYZ point onto a Revit face in the specified direction.
        /// Returns the closest intersection point between the projected line and the face.
        /// </summary>
        /// <param name="face"></param>
        /// <param name="point"></param>
        /// <param name="projectDirection"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static XYZ ProjectPointOntoFaceByDirection(this Face face, XYZ point, XYZ projectDirection, double length = 1000)
        {
            if (face == null || point == null)
                return null;

            // Get the center UV of the face
            var bbox = face.GetBoundingBox();
            // This is the midpoint of the face's UV bounding box, which may lie outside a face
            // that is not rectangular.
            var uv = bbox.Min + bbox.Max;
            uv *= 0.5;

            // Evaluate the center point of the face
            var closest = face.Evaluate(uv); // center point on face
            var lineDir = (point - closest).Normalize();

            double dot = projectDirection.DotProduct(lineDir);
            // The ray is pointed away from the side where the face center lies relative to the
            // point.
            XYZ dir = dot > 0 ? -projectDirection : projectDirection;

            // Create a long line in the projection direction
            var line = Line.CreateBound(point, point + dir * length);

            // Intersect face with this ray
            var result = face.Intersect(line, out var resultArray);

            if (result == SetComparisonResult.Overlap && resultArray != null)
            {
                // Only the first intersection is returned, which is not guaranteed to be the
                // closest one.
                var firstIntersection = resultArray.Cast<IntersectionResult>().FirstOrDefault();
                return firstIntersection?.XYZPoint; // The projected point
            }

            return null; // No intersection
        }
    }
}
