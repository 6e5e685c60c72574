// Stand-in for QuikGraph.Graphviz.GraphvizExtensions: ToGraphviz runs a GraphvizAlgorithm over a graph and returns its DOT text.
using System;

namespace QuikGraph.Graphviz
{
    public static class GraphvizExtensions
    {
        public static string ToGraphviz<TVertex, TEdge>(this IEdgeListGraph<TVertex, TEdge> graph, Action<GraphvizAlgorithm<TVertex, TEdge>> initialization)
            where TEdge : IEdge<TVertex>
        {
            var algorithm = new GraphvizAlgorithm<TVertex, TEdge>(graph);
            initialization(algorithm);
            return algorithm.Generate();
        }
    }
}
