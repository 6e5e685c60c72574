namespace RalviNix.SchematicTools.Models.Geometry
{
    /// <summary>
    /// Line functionality extensions.
    /// </summary>
    public static class LineExtensions
    {
        /// <summary>
        /// Tests whether this line intersects with another <see cref="Line"/>.
        /// </summary>
        /// <param name="lineA">The line A.</param>
        /// <param name="lineB">The line B.</param>
        /// <param name="precision"></param>
        /// <returns>
        /// If the lines intersect.
        /// </returns>
        public static bool Intersects(this Line lineA, Line lineB, int precision = 5)
        {
            // True only when Find gives a point, which includes collinear overlapping lines.
            return null != LineIntersection.Find(lineA, lineB, precision);
        }

        /// <summary>
        /// Returns the intersection point between this <see cref="Line"/> and another <see cref="Line"/>.
        /// </summary>
        /// <param name="lineA">The line A.</param>
        /// <param name="lineB">The line B.</param>
        /// <param name="precision"></param>
        /// <returns>
        /// The <see cref="Point"/>.
        /// </returns>
        public static Point Intersection(this Line lineA, Line lineB, int precision = 5)
        {
            // Null when the lines do not cross; throws when both arguments are the same Line
            // object.
            return LineIntersection.Find(lineA, lineB, precision);
        }

        /// <summary>
        /// Tests whether this line intersects with another <see cref="Line"/>.
        /// </summary>
        /// <param name="lineA">The line A.</param>
        /// <param name="lineB">The line B.</param>
        /// <param name="doubleEqualityPrecision">The float point equality precision.
        /// Eg: typically with a value of 20 comparisons are successful when diff is less than 1E-20.
        /// This is to compensate for the inherit floating point inaccuracies compunding.
        /// For noncommunicative regions where there should be no error.</param>
        /// <returns>
        /// If the lines intersect.
        /// </returns>
        internal static bool HasIntersection(this Line lineA, Line lineB, double doubleEqualityPrecision)
        {
            // Takes a tolerance already worked out, which saves repeating the Pow and Round on
            // each call.
            return null != LineIntersection.FindIntersection(lineA, lineB, doubleEqualityPrecision);
        }

        /// <summary>
        /// Returns the intersection point between this <see cref="Line"/> and another <see cref="Line"/>.
        /// </summary>
        /// <param name="lineA">The line A.</param>
        /// <param name="lineB">The line B.</param>
        /// <param name="doubleEqualityPrecision">The float point equality precision.
        /// Eg: typically with a value of 20 comparisons are successful when diff is less than 1E-20.
        /// This is to compensate for the inherit floating point inaccuracies compunding.
        /// For noncommunicative regions where there should be no error.</param>
        /// <returns>
        /// The <see cref="Point" />.
        /// </returns>
        internal static Point GetIntersection(this Line lineA, Line lineB, double doubleEqualityPrecision)
        {
            // Null when the lines do not cross, so callers must check before reading X or Y.
            return LineIntersection.FindIntersection(lineA, lineB, doubleEqualityPrecision);
        }
    }
}
