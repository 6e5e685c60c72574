/*
 * Edits the graph in place: for every edge, each endpoint whose node type is Route is passed
 * through the adapter and merged into that edge's median nodes.
 */
using System.Collections.Generic;
using System.Linq;
using QuikGraph;
using ExportProperties;
using RalviNix.SchematicTools.Models.Schematic.Actions;
using RalviNix.SchematicTools.Models.Schematic.Graph;

namespace BranchRouting
{
    internal class MedianNodeAssigner : IGraphActions
    {
        public AdjacencyGraph<ISchematicNode, ISchematicEdge> Execute(AdjacencyGraph<ISchematicNode, ISchematicEdge> graph)
        {
            // The loop casts each edge to SchematicEdge, so an edge of any other type would throw
            // an InvalidCastException.
            foreach (SchematicEdge edge in graph.Edges)
            {
                var nodes = new List<ISchematicNode>();

                if (edge.Source.NodeType == RalviNix.SchematicTools.Models.TreeNodeType.Route)
                {
                    nodes.Add(ElementNodeAdapter.A(edge.Source as SchematicElementNode));
                }

                if (edge.Target.NodeType == RalviNix.SchematicTools.Models.TreeNodeType.Route)
                {
                    nodes.Add(ElementNodeAdapter.A(edge.Target as SchematicElementNode));
                }

                // Union skips nodes already present, so running this action more than once adds no
                // duplicates, as far as node equality allows.
                edge.MedianNodes = edge.MedianNodes.Union(nodes);
            }

            return graph;
        }
    }
}
