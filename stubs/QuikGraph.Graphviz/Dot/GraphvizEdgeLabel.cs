// Stand-in for QuikGraph.Graphviz.Dot.GraphvizEdgeLabel: the text of an edge label.
namespace QuikGraph.Graphviz.Dot
{
    public class GraphvizEdgeLabel
    {
        public string Value { get; set; }

        internal static string Escape(string text) => (text ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"");
    }
}
