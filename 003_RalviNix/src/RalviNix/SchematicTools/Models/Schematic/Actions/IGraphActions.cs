/*
 * One transformation step over a schematic adjacency graph; callers should carry on with the graph
 * Execute returns.
 */
using RalviNix.SchematicTools.Models.Schematic.Graph;
using QuikGraph;

namespace RalviNix.SchematicTools.Models.Schematic.Actions
{
    public interface IGraphActions
    {
        AdjacencyGraph<ISchematicNode, ISchematicEdge> Execute(AdjacencyGraph<ISchematicNode, ISchematicEdge> graph);
    }
}
