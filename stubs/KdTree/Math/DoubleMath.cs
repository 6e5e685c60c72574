// Stand-in for KdTree.Math.DoubleMath: ITypeMath over double coordinates (squared Euclidean distance).
namespace KdTree.Math
{
    /// <summary>
    /// Only three members here; the library's DoubleMath has many more.
    /// </summary>
    public class DoubleMath : ITypeMath<double>
    {
        public double Zero => 0d;

        public int Compare(double a, double b) => a.CompareTo(b);

        public double DistanceSquaredBetweenPoints(double[] a, double[] b, int dimensions)
        {
            var distance = 0d;
            for (var i = 0; i < dimensions; i++)
                distance += (a[i] - b[i]) * (a[i] - b[i]);
            return distance;
        }
    }
}
