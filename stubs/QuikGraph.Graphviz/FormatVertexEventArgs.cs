// Stand-in for QuikGraph.Graphviz.FormatVertexEventArgs<TVertex> and its handler: the vertex and the format to fill in.
using System;
using QuikGraph.Graphviz.Dot;

namespace QuikGraph.Graphviz
{
    public delegate void FormatVertexEventHandler<TVertex>(object sender, FormatVertexEventArgs<TVertex> args);

    public class FormatVertexEventArgs<TVertex> : EventArgs
    {
        public FormatVertexEventArgs(TVertex vertex, GraphvizVertex vertexFormat)
        {
            Vertex = vertex;
            VertexFormat = vertexFormat;
        }

        public TVertex Vertex { get; }

        public GraphvizVertex VertexFormat { get; }
    }
}
