// Stand-in for QuikGraph.Graphviz.Dot.GraphvizEdge: an edge's label, written as a DOT attribute.
namespace QuikGraph.Graphviz.Dot
{
    public class GraphvizEdge
    {
        public GraphvizEdgeLabel Label { get; set; } = new GraphvizEdgeLabel();

        internal string ToDot() => Label.Value == null ? string.Empty : $"label=\"{GraphvizEdgeLabel.Escape(Label.Value)}\"";
    }
}
