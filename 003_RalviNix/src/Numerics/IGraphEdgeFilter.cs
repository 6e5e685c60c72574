/*
 * Predicate deciding whether one edge is accepted, with the whole schematic adjacency graph given
 * as context.
 */
namespace Numerics
{
    using QuikGraph;

    using RalviNix.SchematicTools.Models.Schematic.Graph;

    internal interface IGraphEdgeFilter
    {
        bool Accepts(AdjacencyGraph<ISchematicNode, ISchematicEdge> graph, ISchematicEdge edge);
    }
}
