// Stand-in for KdTree.Math.ITypeMath<T>: the arithmetic the tree needs over its coordinate type.
namespace KdTree.Math
{
    public interface ITypeMath<T>
    {
        T Zero { get; }

        int Compare(T a, T b);

        T DistanceSquaredBetweenPoints(T[] a, T[] b, int dimensions);
    }
}
