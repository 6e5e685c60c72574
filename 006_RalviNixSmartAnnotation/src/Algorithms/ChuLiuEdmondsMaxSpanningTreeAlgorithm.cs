/*
 * Finds a maximum-weight spanning arborescence: each non-root node picks its heaviest incoming
 * edge, and if those picks form no cycle they are the answer. Otherwise one cycle is contracted
 * into a new node, the smaller graph is solved recursively, and the answer is mapped back through
 * the original edges.
 */
using System.Collections.Generic;
using System.Linq;

namespace RalviNix.SmartAnnotation.Algorithms
{
    /// <summary>
    /// Maximum spanning arborescence (Chu-Liu/Edmonds) of a directed weighted graph from a root.
    /// The graph and the result map a source node to its targets and edge weights; nodes the root
    /// cannot reach get no parent.
    /// </summary>
    internal static class ChuLiuEdmondsMaxSpanningTreeAlgorithm
    {
        public static Dictionary<int, Dictionary<int, double>> Compute(Dictionary<int, Dictionary<int, double>> graph, int root)
        {
            // Nodes that only appear as targets are included, so each of them gets an entry in the
            // result even without outgoing edges.
            var nodes = new HashSet<int>(graph.Keys);
            foreach (var targets in graph.Values)
                nodes.UnionWith(targets.Keys);

            // The heaviest edge into each node.
            var best = new Dictionary<int, int>();
            foreach (var source in graph)
                foreach (var target in source.Value)
                {
                    // Edges into the root and self-loops can never be tree edges.
                    if (target.Key == root || target.Key == source.Key) continue;
                    if (!best.TryGetValue(target.Key, out var current) || target.Value > graph[current][target.Key])
                        best[target.Key] = source.Key;
                }

            var result = nodes.ToDictionary(n => n, n => new Dictionary<int, double>());
            var cycle = FindCycle(best, nodes);
            if (cycle == null)
            {
                foreach (var edge in best)
                    result[edge.Value][edge.Key] = graph[edge.Value][edge.Key];
                return result;
            }

            // Contract the cycle into one node and solve the smaller graph.
            var cycleNode = nodes.Max() + 1;
            var inCycle = new HashSet<int>(cycle);
            var contracted = new Dictionary<int, Dictionary<int, double>>();
            var originalEdge = new Dictionary<(int, int), (int Source, int Target)>();
            void Add(int source, int target, double weight, (int, int) original)
            {
                if (!contracted.TryGetValue(source, out var targets)) contracted[source] = targets = new Dictionary<int, double>();
                // Parallel edges made by contraction keep only the heaviest, and originalEdge
                // remembers which real edge it stands for.
                if (targets.TryGetValue(target, out var existing) && existing >= weight) return;
                targets[target] = weight;
                originalEdge[(source, target)] = original;
            }

            foreach (var source in graph)
                foreach (var target in source.Value)
                {
                    var sourceIn = inCycle.Contains(source.Key);
                    var targetIn = inCycle.Contains(target.Key);
                    if (sourceIn && targetIn) continue;
                    // An edge entering the cycle is weighted by what it gains over the cycle edge
                    // it would replace: weight 5 into a node whose best in-edge weighs 7 becomes
                    // -2.
                    if (targetIn)
                        Add(source.Key, cycleNode, target.Value - graph[best[target.Key]][target.Key], (source.Key, target.Key));
                    else if (sourceIn)
                        Add(cycleNode, target.Key, target.Value, (source.Key, target.Key));
                    else
                        Add(source.Key, target.Key, target.Value, (source.Key, target.Key));
                }

            // Expand: the edge chosen into the cycle replaces the cycle edge into its target.
            var entry = -1;
            // The root has no entry in best, so it is never on the cycle and stays the root of the
            // contracted graph.
            var tree = Compute(contracted, root);
            foreach (var source in tree)
                foreach (var target in source.Value.Keys)
                {
                    var original = originalEdge[(source.Key, target)];
                    result[original.Source][original.Target] = graph[original.Source][original.Target];
                    // The real target of the edge chosen into the cycle node marks where the cycle
                    // is opened; entry stays -1 if the cycle node is not reached.
                    if (target == cycleNode) entry = original.Target;
                }

            // The other cycle nodes keep their heaviest in-edge, so the cycle minus one edge
            // completes the tree.
            foreach (var node in cycle)
                if (node != entry)
                    result[best[node]][node] = graph[best[node]][node];
            return result;
        }

        /// <summary>
        /// Follows chosen parents from each node until it meets a node with no parent, a node
        /// already checked, or a node already on this walk; the last case returns the cycle part of
        /// the path.
        /// </summary>
        private static List<int> FindCycle(Dictionary<int, int> parent, IEnumerable<int> nodes)
        {
            var done = new HashSet<int>();
            foreach (var start in nodes)
            {
                var path = new List<int>();
                var onPath = new HashSet<int>();
                var node = start;
                while (!done.Contains(node) && parent.ContainsKey(node))
                {
                    if (onPath.Contains(node))
                        return path.Skip(path.IndexOf(node)).ToList();
                    onPath.Add(node);
                    path.Add(node);
                    node = parent[node];
                }
                // Nodes walked without finding a cycle are skipped by later walks, so each node is
                // followed at most once across walks.
                done.UnionWith(path);
            }
            return null;
        }
    }
}
