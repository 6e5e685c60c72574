/*
 * Holds each vertex's working values for the tree layout: preliminary x, subtree modifier, the
 * change/shift pair that MoveVertex records and ExecuteShifts applies, and contour links. It also
 * holds a mutable Position that the layout passes edit in place.
 */
namespace Numerics
{
    class VertexData<TVertex>
    {
        public Position Coordinates;

        /// <summary>
        /// 需要修正的位移距离
        /// </summary>
        public double modifier;

        public double prelim;
        public double change;
        public double shift;
        /// <summary>
        /// Contour links stay default(TVertex) until Apportion sets them.
        /// </summary>
        public TVertex thread;
        public TVertex ancestorLink;

        public VertexData()
        {
            Coordinates = new Position();
        }
    }
    
    /// <summary>
    /// 定位类
    /// </summary>
    class Position
    {
        private double x;
        private double y;

        public double XCoordinate
        {
            get { return this.x; }
            set { x = value; }
        }

        public double YCoordinate
        {
            get { return this.y; }
            set { y = value; }
        }

        public Position() { }

        public Position(double x, double y)
        {
            XCoordinate = x;
            YCoordinate = y;
        }
    }
}
