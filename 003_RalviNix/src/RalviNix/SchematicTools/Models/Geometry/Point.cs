using System.Windows;
using ea;

namespace RalviNix.SchematicTools.Models.Geometry
{
    /// <summary>
    /// Maths Point.
    /// </summary>
    public class Point
    {
        /// <summary>
        /// X.
        /// </summary>
        private readonly double _x;

        /// <summary>
        /// Y.
        /// </summary>
        private readonly double _y;

        /// <summary>
        /// Create a point.
        /// </summary>
        /// <param name="x">Distance on X-Axis.</param>
        /// <param name="y">Distance on Y-Axis.</param>
        public Point(double x, double y)
        {
            // Both coordinates are readonly, so a Point never changes after it is built.
            this._x = x;
            this._y = y;
        }

        /// <summary>
        /// Gets the X.
        /// </summary>
        /// <value>
        /// The X.
        /// </value>
        public double X
        {
            get { return _x; }
        }

        /// <summary>
        /// Gets the Y.
        /// </summary>
        /// <value>
        /// The Y.
        /// </value>
        public double Y
        {
            get { return _y; }
        }

        /// <summary>
        /// Returning a simple string representation of the <see cref="Point"/>.
        /// </summary>
        /// <returns>
        /// String respresentation of the points.
        /// </returns>
        public override string ToString()
        {
            // Formatting and separator come from CoordinateFormat, so the text follows its
            // settings.
            return X.ToString(CoordinateFormat.NumberFormat()) + CoordinateFormat.Separator() + Y.ToString(CoordinateFormat.NumberFormat());
        }

        /// <summary>
        /// Copies a Point to a new Point.
        /// </summary>
        /// <returns>
        /// A new Point with the value of its parent.
        /// </returns>
        public Point Clone()
        {
            // Gives a separate object with the same coordinates; since Point is immutable, sharing
            // one would work just as well.
            return new Point(X, Y);
        }

        /// <summary>
        /// Implicit conversion from Point (WPF) to Point (Maths).
        /// </summary>
        /// <param name="point">WPF Point.</param>
        public static implicit operator Point(System.Windows.Point point)
        {
            // Lets WPF points be passed where a geometry Point is expected, as when the router
            // builds Line objects.
            return new Point(point.X, point.Y);
        }
    }
}
