using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Models.Schematic.Actions;
using RalviNix.SchematicTools.Models.Schematic.Builder;
using QuikGraph;

namespace RalviNix.SchematicTools.Models.Schematic.Graph
{
    /// <summary>
    /// Graph of the elements of a system, walked from a root element; the graph actions then
    /// reshape it for the schematic.
    /// </summary>
    public class ElementGraph : AdjacencyGraph<ISchematicNode, ISchematicEdge>, ISchematicGraph<SchematicElementNode>
    {
        private readonly List<string> _systems = new List<string>();

        public IEnumerable<string> Systems => _systems;

        public IEnumerable<Element> AllElements => AllNodes.OfType<SchematicElementNode>().Select(n => n.Element).Distinct();

        /// <summary>
        /// The vertices and the nodes that stand along the edges.
        /// </summary>
        public IEnumerable<ISchematicNode> AllNodes => Vertices.Union(Edges.SelectMany(e => e.MedianNodes));

        public void BuildGraph(IAdjacencyRetriever<SchematicElementNode> retrieveMethod, ISchematicNodeBuilder<SchematicElementNode> builder, SchematicElementNode root, IEnumerable<string> systems)
        {
            _systems.Clear();
            _systems.AddRange(systems);
            Replace(new BfsGraphBuilder<SchematicElementNode>(retrieveMethod, builder).Execute(root, _systems));
            // A root without neighbours still stands in the graph, so the layout has its start.
            AddVertex(root);
        }

        /// <summary>
        /// Each action works on the result of the one before, in the order given.
        /// </summary>
        public void RunActions(IEnumerable<IGraphActions> actions)
        {
            AdjacencyGraph<ISchematicNode, ISchematicEdge> graph = this;
            foreach (var action in actions)
            {
                graph = action.Execute(graph);
            }

            if (!ReferenceEquals(graph, this))
            {
                Replace(graph);
            }
        }

        public new ElementGraph Clone()
        {
            var clone = new ElementGraph();
            clone._systems.AddRange(_systems);
            clone.Replace(this);
            return clone;
        }

        public string ToGraphViz()
        {
            var dot = new StringBuilder("digraph G {\n");
            foreach (var node in Vertices)
                dot.Append("  \"").Append(node).Append("\" [label=\"").Append(node.Title).Append("\"];\n");
            foreach (var edge in Edges)
                dot.Append("  \"").Append(edge.Source).Append("\" -> \"").Append(edge.Target).Append("\" [label=\"").Append(edge.Tag).Append("\"];\n");
            return dot.Append("}\n").ToString();
        }

        private void Replace(IVertexAndEdgeListGraph<ISchematicNode, ISchematicEdge> graph)
        {
            var vertices = graph.Vertices.ToList();
            var edges = graph.Edges.ToList();
            Clear();
            AddVertexRange(vertices);
            AddEdgeRange(edges);
        }
    }
}
