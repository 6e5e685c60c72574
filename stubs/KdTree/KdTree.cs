// Stand-in for KdTree.KdTree<TKey, TValue>: stores points with values (a point already held is skipped) and finds the nearest ones.
using System.Collections.Generic;
using System.Linq;
using KdTree.Math;

namespace KdTree
{
    public class KdTree<TKey, TValue>
    {
        private readonly int _dimensions;
        private readonly ITypeMath<TKey> _typeMath;
        private readonly List<KdTreeNode<TKey, TValue>> _nodes = new List<KdTreeNode<TKey, TValue>>();

        public KdTree(int dimensions, ITypeMath<TKey> typeMath)
        {
            _dimensions = dimensions;
            _typeMath = typeMath;
        }

        public bool Add(TKey[] point, TValue value)
        {
            if (_nodes.Any(n => _typeMath.DistanceSquaredBetweenPoints(n.Point, point, _dimensions).Equals(_typeMath.Zero)))
                return false;
            _nodes.Add(new KdTreeNode<TKey, TValue>(point, value));
            return true;
        }

        public KdTreeNode<TKey, TValue>[] GetNearestNeighbours(TKey[] point, int count)
        {
            // Sorts every stored point on each call, where the library searches its tree.
            return _nodes
                .OrderBy(n => _typeMath.DistanceSquaredBetweenPoints(n.Point, point, _dimensions), Comparer<TKey>.Create(_typeMath.Compare))
                .Take(count)
                .ToArray();
        }
    }
}
