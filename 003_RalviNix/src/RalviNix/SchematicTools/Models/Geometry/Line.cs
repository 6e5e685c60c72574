using System;

namespace RalviNix.SchematicTools.Models.Geometry
{
    /// <summary>
    /// Maths Line.
    /// </summary>
    public class Line
    {
        /// <summary>
        /// Lazily assigns value.
        /// </summary>
        private readonly Lazy<double> _lazySlope;

        /// <summary>
        /// This line's left point.
        /// </summary>
        private readonly Point _left;

        /// <summary>
        /// This line's right point.
        /// </summary>
        private readonly Point _right;

        /// <summary>
        /// Sets up the lazily calculated slope.
        /// </summary>
        private Line() 
        {
            // The slope is worked out on first read and then kept, which holds because the end
            // points are readonly.
            _lazySlope = new Lazy<double>(() => FindSlope());
        }

        /// <summary>
        /// Create a line when you already have the precision
        /// </summary>
        /// <param name="start">Starting point</param>
        /// <param name="end">Ending point</param>
        /// <param name="precision">A cached calculation of pow(0.1, precision)</param>
        internal Line(Point start, Point end, double precision)
            : this()
        {
            // Ends are ordered by X, then by Y when X ties, so Left is never to the right of
            // Right; a vertical line has its lower-Y end as Left.
            if (start.X < end.X)
            {
                _left = start;
                _right = end;
            }
            else if (start.X > end.X)
            {
                _left = end;
                _right = start;
            }
            else
            {
                // With equal X the smaller Y goes Left, so the same two points give the same Left
                // and Right in either order.
                if (start.Y < end.Y)
                {
                    _left = start;
                    _right = end;
                }
                else
                {
                    // Equal points land here too, giving a zero-length line whose Left and Right
                    // are the same point.
                    _left = end;
                    _right = start;
                }
            }
        }
        /// <summary>
        /// Create a line where the precision will be used to round to a wanted decimal place
        /// </summary>
        /// <param name="start">Starting point</param>
        /// <param name="end">Ending point</param>
        /// <param name="precision">Decimal places of accuracy the point values should be rounded to</param>
        public Line(Point start, Point end, int precision = 5) :
            this(start, end, Math.Round(Math.Pow(.1, precision), precision))
        {

        }

        /// <summary>
        /// Gets left of the line.
        /// </summary>
        public Point Left
        {
            get { return _left; }
        }

        /// <summary>
        /// Gets right of the line.
        /// </summary>
        public Point Right
        {
            get { return _right; }
        }

        /// <summary>
        /// True if X1 and X2 are the same.
        /// </summary>
        public bool IsVertical
        {
            get
            {
                // Exact comparison with no tolerance, so a line that is off vertical by rounding
                // noise counts as not vertical.
                return Left.X == Right.X;
            }
        }

        /// <summary>
        /// True if Y1 and Y2 are the same.
        /// </summary>
        public bool IsHorizontal
        {
            get
            {
                // Exact comparison, like IsVertical.
                return Left.Y == Right.Y;
            }
        }

        /// <summary>
        /// Represents the tilt of the geometry.
        /// </summary>
        public double Slope
        {
            get { return _lazySlope.Value; }
        }

        /// <summary>
        /// Calculates the tilt of the geometry.
        /// </summary>
        private double FindSlope()
        {
            var left = Left;
            var right = Right;

            // A vertical line has no finite slope, so Double.MaxValue is returned instead of
            // dividing by zero.
            if (left.X == right.X)
            {
                return Double.MaxValue;
            }

            // For example, Left (0,0) and Right (2,4) give a slope of 4 / 2 = 2.
            return (right.Y - left.Y) / (right.X - left.X);
                
        }
    }
}
