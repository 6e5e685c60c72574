// Stand-in for QuikGraph.Graphviz.GraphvizAlgorithm<TVertex, TEdge>: numbers the vertices, asks the handlers for each format and writes DOT text.
using System.Collections.Generic;
using System.Text;
using QuikGraph.Graphviz.Dot;

namespace QuikGraph.Graphviz
{
    public class GraphvizAlgorithm<TVertex, TEdge> where TEdge : IEdge<TVertex>
    {
        public GraphvizAlgorithm(IEdgeListGraph<TVertex, TEdge> graph)
        {
            VisitedGraph = graph;
        }

        public IEdgeListGraph<TVertex, TEdge> VisitedGraph { get; }

        public event FormatVertexEventHandler<TVertex> FormatVertex;

        public event FormatEdgeAction<TVertex, TEdge> FormatEdge;

        /// <summary>
        /// Unlike QuikGraph's algorithm, this stub has no graph, common vertex or common edge
        /// format, so only the handlers shape the output.
        /// </summary>
        public string Generate()
        {
            var ids = new Dictionary<TVertex, int>();
            var output = new StringBuilder();
            output.AppendLine((VisitedGraph.IsDirected ? "digraph" : "graph") + " G {");
            foreach (var vertex in VisitedGraph.Vertices)
            {
                ids[vertex] = ids.Count;
                var format = new GraphvizVertex();
                FormatVertex?.Invoke(this, new FormatVertexEventArgs<TVertex>(vertex, format));
                output.AppendLine($"{ids[vertex]} [{format.ToDot()}];");
            }
            var link = VisitedGraph.IsDirected ? " -> " : " -- ";
            foreach (var edge in VisitedGraph.Edges)
            {
                var format = new GraphvizEdge();
                FormatEdge?.Invoke(this, new FormatEdgeEventArgs<TVertex, TEdge>(edge, format));
                output.AppendLine($"{ids[edge.Source]}{link}{ids[edge.Target]} [{format.ToDot()}];");
            }
            output.AppendLine("}");
            return output.ToString();
        }
    }
}
