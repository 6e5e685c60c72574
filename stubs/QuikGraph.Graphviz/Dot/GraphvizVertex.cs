// Stand-in for QuikGraph.Graphviz.Dot.GraphvizVertex: a vertex's label and fill colour, written as DOT attributes.
namespace QuikGraph.Graphviz.Dot
{
    public class GraphvizVertex
    {
        public string Label { get; set; }

        public GraphvizColor FillColor { get; set; } = GraphvizColor.White;

        internal string ToDot()
        {
            var dot = $"label=\"{GraphvizEdgeLabel.Escape(Label)}\"";
            if (!FillColor.Equals(GraphvizColor.White))
                dot += $", style=filled, fillcolor=\"{FillColor}\"";
            return dot;
        }
    }
}
