// Stand-in for QuikGraph.Graphviz.FormatEdgeEventArgs<TVertex, TEdge> and its handler: the edge and the format to fill in.
using System;
using QuikGraph.Graphviz.Dot;

namespace QuikGraph.Graphviz
{
    public delegate void FormatEdgeAction<TVertex, TEdge>(object sender, FormatEdgeEventArgs<TVertex, TEdge> args) where TEdge : IEdge<TVertex>;

    public class FormatEdgeEventArgs<TVertex, TEdge> : EventArgs where TEdge : IEdge<TVertex>
    {
        public FormatEdgeEventArgs(TEdge edge, GraphvizEdge edgeFormat)
        {
            Edge = edge;
            EdgeFormat = edgeFormat;
        }

        public TEdge Edge { get; }

        public GraphvizEdge EdgeFormat { get; }
    }
}
