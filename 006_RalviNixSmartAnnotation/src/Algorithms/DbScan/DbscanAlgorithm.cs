using System;
using System.Collections.Generic;
using System.Linq;

namespace RalviNix.SmartAnnotation.Algorithms.DbScan
{
    /// <summary>
    /// Density-based clustering: points with at least minimumPointsNumber points (themselves
    /// included) within epsilon are core points; clusters grow from core points through their
    /// neighbours; points reached by no cluster are noise.
    /// </summary>
    public class DbscanAlgorithm<T>
    {
        private readonly Func<T, T, double> _metric;

        public DbscanAlgorithm(Func<T, T, double> metric)
        {
            _metric = metric;
        }

        public DbscanResult<T> ComputeClusterDbscan(T[] allPoints, double epsilon, int minimumPointsNumber)
        {
            var points = allPoints.Select(p => new DbscanPoint<T>(p)).ToArray();
            var result = new DbscanResult<T>();
            var clusterId = 0;

            foreach (var point in points)
            {
                if (point.IsVisited) continue;
                point.IsVisited = true;

                var neighbours = RegionQuery(points, point, epsilon);
                if (neighbours.Count < minimumPointsNumber)
                {
                    point.PointType = PointType.Noise;
                    continue;
                }

                clusterId++;
                point.PointType = PointType.Core;
                var cluster = new List<DbscanPoint<T>>();
                result.Clusters[clusterId] = cluster;
                AddToCluster(point, cluster, clusterId);

                var queue = new Queue<DbscanPoint<T>>(neighbours);
                while (queue.Count > 0)
                {
                    var neighbour = queue.Dequeue();
                    if (!neighbour.IsVisited)
                    {
                        neighbour.IsVisited = true;
                        var further = RegionQuery(points, neighbour, epsilon);
                        if (further.Count >= minimumPointsNumber)
                        {
                            neighbour.PointType = PointType.Core;
                            foreach (var next in further) queue.Enqueue(next);
                        }
                    }

                    if (neighbour.ClusterId == 0)
                    {
                        if (neighbour.PointType == PointType.Noise) neighbour.PointType = PointType.Border;
                        AddToCluster(neighbour, cluster, clusterId);
                    }
                }
            }

            result.Noise.AddRange(points.Where(p => p.ClusterId == 0));
            return result;
        }

        private static void AddToCluster(DbscanPoint<T> point, List<DbscanPoint<T>> cluster, int clusterId)
        {
            point.ClusterId = clusterId;
            cluster.Add(point);
        }

        private List<DbscanPoint<T>> RegionQuery(DbscanPoint<T>[] points, DbscanPoint<T> point, double epsilon)
        {
            return points.Where(p => _metric(point.Feature, p.Feature) <= epsilon).ToList();
        }
    }

    public class DbscanPoint<T>
    {
        public DbscanPoint(T feature)
        {
            Feature = feature;
        }

        public T Feature { get; }
        public bool IsVisited { get; set; }
        public int ClusterId { get; set; }
        public PointType PointType { get; set; } = PointType.Noise;
    }

    public class DbscanResult<T>
    {
        /// <summary>
        /// The clusters by id (from 1), each with its points.
        /// </summary>
        public Dictionary<int, List<DbscanPoint<T>>> Clusters { get; } = new Dictionary<int, List<DbscanPoint<T>>>();

        public List<DbscanPoint<T>> Noise { get; } = new List<DbscanPoint<T>>();
    }
}
