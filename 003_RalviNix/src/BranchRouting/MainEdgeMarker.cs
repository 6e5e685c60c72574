/*
 * Picks one preferred outgoing edge per vertex and sets IsMainEdge on it, changing the edge
 * objects in place and returning the same graph instance.
 */
using System.Linq;
using RalviNix.SchematicTools.Extensions;
using RalviNix.SchematicTools.Models.Schematic.Actions;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using QuikGraph;

namespace BranchRouting
{
    class MainEdgeMarker : IGraphActions
    {
        /// <summary>
        /// Marks, for every vertex, the preferred outgoing edge as main.
        /// </summary>
        public AdjacencyGraph<ISchematicNode, ISchematicEdge> Execute(AdjacencyGraph<ISchematicNode, ISchematicEdge> graph)
        {
            foreach (var vertex in graph.Vertices)
            {
                // Ranking: self-loops (target Id equals source Id) first, then edges whose
                // Direction is within 0.1 of 1, then larger connector diameter, then larger target
                // subtree diameter. A vertex with no out edges, or whose winner is not a
                // SchematicEdge, yields null and is skipped.
                var edge = graph.OutEdges(vertex)
                         .OrderByDescending(x => x.Target.Id.Equals(x.Source.Id))
                         .ThenByDescending(x => x.Direction.IsAlmostEqual(1, 0.1))
                         .ThenByDescending(x => x.ConnectorSize.Diameter)
                         .ThenByDescending(x => x.Target.SubTreeDiameter)
                         .FirstOrDefault() as SchematicEdge;

                if (edge != null)
                {
                    edge.IsMainEdge = true;
                }
            }

            return graph;
        }
    }
}
