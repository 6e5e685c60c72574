using RalviNix.SchematicTools.Properties;
using Numerics;
using System;

namespace RalviNix.SchematicTools.Models.Geometry
{
    /// <summary>
    /// Finds the intersection point of two 2D lines when possible.
    /// </summary>
    public class LineIntersection
    {
        /// <summary>
        /// Finds an intersection point between two 2D lines.
        /// </summary>
        /// <param name="lineA">LineA.</param>
        /// <param name="lineB">LineB.</param>
        /// <param name="precision">Decimal places of accuracy used for the equality comparisons.</param>
        /// <returns>
        /// The intersection point, or null if the lines do not intersect.
        /// </returns>
        public static Point Find(Line lineA, Line lineB, int precision = 5)
        {
            // Turns a count of decimal places into a tolerance; precision 5 gives 0.1^5, rounded
            // to 1E-05.
            double doublePrecision = Math.Round(Math.Pow(.1, precision), precision);
            return FindIntersection(lineA, lineB, doublePrecision);
        }

        /// <summary>
        /// Finds an intersection point between two 2D lines using an already calculated precision.
        /// </summary>
        /// <param name="lineA">LineA.</param>
        /// <param name="lineB">LineB.</param>
        /// <param name="doubleEqualityPrecision">The float point equality precision.
        /// Eg: typically with a value of 20 comparisons are successful when diff is less than 1E-20.
        /// This is to compensate for the inherit floating point inaccuracies compunding.
        /// For noncommunicative regions where there should be no error.</param>
        /// <returns>
        /// The intersection point, or null if the lines do not intersect.
        /// </returns>
        internal static Point FindIntersection(Line lineA, Line lineB, double doubleEqualityPrecision)
        {
            // Reference comparison, so only the very same Line object throws; two separate lines
            // with equal points go on to the checks below.
            if (lineA == lineB)
            {
                throw new Exception(Resources.LinesSameError);
            }

            // Ordering the pair by Left point makes the result the same whichever line is passed
            // first.
            if (lineA.Left.X.CompareTo(lineB.Left.X) > 0)
            {
                var lineTemp = lineA;
                lineA = lineB;
                lineB = lineTemp;
            }
            else if (lineA.Left.X.CompareTo(lineB.Left.X) == 0)
            {
                if (lineA.Left.Y.CompareTo(lineB.Left.Y) > 0)
                {
                    var lineTemp = lineA;
                    lineA = lineB;
                    lineB = lineTemp;
                }
            }

            var xa1 = lineA.Left.X;
            var ya1 = lineA.Left.Y;
            var xa2 = lineA.Right.X;
            var ya2 = lineA.Right.Y;
            var xb1 = lineB.Left.X;
            var yb1 = lineB.Left.Y;
            var xb2 = lineB.Right.X;
            var yb2 = lineB.Right.Y;

            //Check if both lines are vertical on the same X
            if (xa1 == xa2 &&
                xb1 == xb2 &&
                xa1 == xb1)
            {
                // Collinear vertical lines give the lower end of lineB, provided it lies on both;
                // if it does not, the parallel check below returns null.
                var point = new Point(xb1, yb1);
                if (IsPointOnLine(lineA, point, doubleEqualityPrecision) &&
                    IsPointOnLine(lineB, point, doubleEqualityPrecision))
                {
                    return new Point(xb1, yb1);
                }
            }

            // The same handling for two horizontal lines on the same Y, returning the left end of
            // lineB.
            if (ya1 == ya2 &&
                yb1 == yb2 &&
                ya1 == yb1)
            {
                var point = new Point(xb1, yb1);
                if (IsPointOnLine(lineA, point, doubleEqualityPrecision) && IsPointOnLine(lineB, point, doubleEqualityPrecision))
                {
                    return new Point(xb1, yb1);
                }
            }


            //Check if these Vertical Lines
            if (xa1 == xa2 &&
                xb1 == xb2)
            {
                // Parallel vertical lines on different X never meet.
                return null;
            }

            //Check if these Horizontal Lines
            if (ya1 == ya2 &&
                yb1 == yb2)
            {
                // Parallel horizontal lines on different Y never meet.
                return null;
            }

            double interX;
            double interY;
            // Vertical is judged here with the tolerance, so a near-vertical line is treated as
            // vertical rather than given a huge slope.
            if (Math.Abs(xa1 - xa2) < doubleEqualityPrecision)
            {
                //lineA is Vertical
                var bLineSlope = (yb2 - yb1) / (xb2 - xb1);
                var bLineYIntercept = -bLineSlope * xb1 + yb1;
                interX = xa1;
                interY = bLineYIntercept + bLineSlope * xa1;
            }
            else if (Math.Abs(xb1 - xb2) < doubleEqualityPrecision)
            {
                //lineB is Vertical
                var aLineSlope = (ya2 - ya1) / (xa2 - xa1);
                var aLineYIntercept = -aLineSlope * xa1 + ya1;
                interX = xb1;
                interY = aLineYIntercept + aLineSlope * xb1;
            }
            else
            {
                //Neither line is vertical
                var aLineSlope = (ya2 - ya1) / (xa2 - xa1);
                var aLineYIntercept = -aLineSlope * xa1 + ya1;

                var bLineSlope = (yb2 - yb1) / (xb2 - xb1);
                var bLineYIntercept = -bLineSlope * xb1 + yb1;

                // Two lines with the same slope make this divide by zero and give Infinity or NaN;
                // the residual test below then fails and null is returned.
                interX = (aLineYIntercept - bLineYIntercept) / (bLineSlope - aLineSlope);
                interY = aLineYIntercept + aLineSlope * interX;


                // Puts the computed point back into both line equations and rejects it when either
                // residual is outside the tolerance.
                if (!(Math.Abs(-bLineSlope * interX + interY - bLineYIntercept) <
                    doubleEqualityPrecision) ||
                    !(Math.Abs(-aLineSlope * interX + interY - aLineYIntercept) <
                    doubleEqualityPrecision))
                {
                    return null;
                }
            }

            var interPoint = new Point(interX, interY);

            // The point so far lies on the infinite lines, so it must also fall inside both
            // segments' X and Y ranges.
            if (IsPointOnLine(lineA, interPoint, doubleEqualityPrecision) &&
                IsPointOnLine(lineB, interPoint, doubleEqualityPrecision))
            {
                return interPoint;
            }

            return null;

        }

        /// <summary>
        /// Checks if a <see cref="Point"/> is on a <see cref="Line"/>.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <param name="point">The point.</param>
        /// <param name="doubleEqualityPrecision">The float point equality precision.
        /// Eg: typically with a value of 20 comparisons are successful when diff is less than 1E-20.
        /// This is to compensate for the inherit floating point inaccuracies compunding.
        /// For noncommunicative regions where there should be no error.</param>
        /// <returns>
        /// If the point lies on the line within the acceptable tolerance.
        /// </returns>
        private static bool IsPointOnLine(Line line, Point point, double doubleEqualityPrecision)
        {
            var px = point.X;
            var py = point.Y;

            var x1 = line.Left.X;
            var y1 = line.Left.Y;
            var x2 = line.Right.X;
            var y2 = line.Right.Y;

            // Each axis is tested in both orders, so the check does not depend on which end holds
            // the smaller value.
            return ((DoubleTolerance.IsNotBelowWithTolerance(px, x1, doubleEqualityPrecision) && DoubleTolerance.IsNotAboveWithTolerance(px, x2, doubleEqualityPrecision)) ||
                    (DoubleTolerance.IsNotBelowWithTolerance(px, x2, doubleEqualityPrecision) && DoubleTolerance.IsNotAboveWithTolerance(px, x1, doubleEqualityPrecision))) &&
                   ((DoubleTolerance.IsNotBelowWithTolerance(py, y1, doubleEqualityPrecision) && DoubleTolerance.IsNotAboveWithTolerance(py, y2, doubleEqualityPrecision)) ||
                    (DoubleTolerance.IsNotBelowWithTolerance(py, y2, doubleEqualityPrecision) && DoubleTolerance.IsNotAboveWithTolerance(py, y1, doubleEqualityPrecision)));
        }
    }
}
