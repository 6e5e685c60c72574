/*
 * Builds a new graph holding each vertex's out-edges in their original order, or reversed when the
 * last edge leads to a level transition (or to a riser while the first edge does not) and that
 * last target is not a dropper. Vertices with no edges at all are not carried over.
 */
using System.Linq;
using RalviNix.SchematicTools.Models.Schematic.Actions;
using RalviNix.SchematicTools.Models.Schematic.Graph;

namespace BranchRouting;
internal class EdgeOrderer: IGraphActions
{
    public QuikGraph.AdjacencyGraph<ISchematicNode, ISchematicEdge> Execute(QuikGraph.AdjacencyGraph<ISchematicNode, ISchematicEdge> graph)
    {
        var graphReversed = new QuikGraph.AdjacencyGraph<ISchematicNode, ISchematicEdge>();
        foreach (var node in graph.Vertices)
        {
            var outEdges = graph.OutEdges(node);
            if (outEdges.Any())
            {
                var lastEdge = outEdges.LastOrDefault();
                var firstEdge = outEdges.FirstOrDefault();
                if (lastEdge.Target.IsLevelTransition
                    || (lastEdge.Target.ContainsRiser && !firstEdge.Target.ContainsRiser))
                {
                    if(lastEdge.Target.TransitionDirection != LevelEdgeDirection.Dropper)
                        outEdges = outEdges.Reverse();
                }
                foreach (var outEdge in outEdges)
                {
                   // Adding edges in list order sets the out-edge order that the returned graph
                   // reports.
                   graphReversed.AddVerticesAndEdge(outEdge);
                }
            }
        }

        return graphReversed;
    }
}
