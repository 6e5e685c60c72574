// Stand-in for KdTree.KdTreeNode<TKey, TValue>: a stored point and its value.
namespace KdTree
{
    public class KdTreeNode<TKey, TValue>
    {
        public KdTreeNode(TKey[] point, TValue value)
        {
            Point = point;
            Value = value;
        }

        public TKey[] Point { get; }

        public TValue Value { get; }
    }
}
