/*
 * Walks the graph depth-first from the start node and marks schematic element nodes as level
 * transitions, each set as a riser or a dropper. Nodes change in place and the same graph is
 * returned. The visited set lives on the instance, so a second Execute call skips nodes already
 * seen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Spreadsheets;
using RalviNix.SchematicTools.Extensions;
using RalviNix.SchematicTools.Models.Schematic.Actions;
using RalviNix.SchematicTools.Models.Schematic.Graph;

namespace BranchRouting
{
    
    class LevelPropagator : IGraphActions
{
    private readonly ISchematicNode _startNode;
    private readonly HashSet<ISchematicNode> _visited;

    public LevelPropagator(ISchematicNode startNode)
    {
        _startNode = startNode;
        _visited = [];
    }

    public QuikGraph.AdjacencyGraph<ISchematicNode, ISchematicEdge> Execute(QuikGraph.AdjacencyGraph<ISchematicNode, ISchematicEdge> graph)
    {
        MarkDroppers(graph, _startNode);
        return graph;
    }

    private void MarkDroppers(QuikGraph.AdjacencyGraph<ISchematicNode, ISchematicEdge> graph, ISchematicNode current)
    {
        // A node with no out-edges returns before it is recorded as visited, so leaf nodes never
        // enter the set.
        var outEdges = graph.OutEdges(current).ToList();
        if (!outEdges.Any())
            return;

        if (_visited.Contains(current))
            return;

        _visited.Add(current);

        foreach (var edge in outEdges)
        {
            var target = edge.Target;
            // Recursing first means a same-level target's direction is already set from its own
            // subtree before it is copied below.
            MarkDroppers(graph, edge.Target);

            if (GraphExtensions.IsSameLevel(current, target))
            {
                if (target.IsLevelTransition &&
                    Math.Abs(edge.Direction).IsAlmostEqual(1, 0.1))
                {
                    MarkLevel(current, target.TransitionDirection);
                }
                continue;
            }

            // For example, a current node at elevation 0 and a target at 3000 mark both ends as
            // Dropper.
            LevelEdgeDirection up = current.Level.Elevation < target.Level.Elevation
                ? LevelEdgeDirection.Dropper
                : LevelEdgeDirection.Riser;

            MarkLevel(current, up);
            MarkLevel(target, up);
        }
    }
    private void MarkLevel(ISchematicNode target, LevelEdgeDirection up)
    {
        if (target is SchematicElementNode node)
        {
            node.IsLevelTransition = true;
            node.TransitionDirection = up;
        }
    }
}

}
