/*
 * Reclassifies tee branch nodes as TeeBranch when none of their out-edges has a direction within
 * 0.01 of 1, changing the nodes in place and returning the same graph.
 */
using System.Linq;
using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Models.Schematic.Actions;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Extensions;

namespace BranchRouting
{
    class TeeBranchMarker : IGraphActions
{
    public QuikGraph.AdjacencyGraph<ISchematicNode, ISchematicEdge> Execute(QuikGraph.AdjacencyGraph<ISchematicNode, ISchematicEdge> graph)
    {
        // A tee with no out-edges also qualifies, since Any over an empty set is false.
        foreach (SchematicElementNode node in graph.Vertices.Where(o => o.NodeType == TreeNodeType.Branch
                                                       && o.PartType == Autodesk.Revit.DB.PartType.Tee
                                                       && !graph.OutEdges(o).Any(p => p.Direction.IsAlmostEqual(1, 0.01))))
        {
            node.NodeType = TreeNodeType.TeeBranch;
        }

        return graph;
    }
}
}
