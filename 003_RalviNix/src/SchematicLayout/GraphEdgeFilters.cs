/*
 * Edge filters that judge an edge mostly by its target node. One compares branch indentation with
 * the schematic. The other two accept only a target with exactly one outgoing edge that suits the
 * route.
 */
using App.Spreadsheets;
using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using Numerics;
using QuikGraph;
using System.Linq;

namespace SchematicLayout
{
    class IndentationFilter : IGraphEdgeFilter
    {
        private readonly Schematic _schematic;

        public IndentationFilter(Schematic s)
        {
            _schematic = s;
        }
        public bool Accepts(AdjacencyGraph<ISchematicNode, ISchematicEdge> _, ISchematicEdge s)
        {
            // The source node is ignored. Only targets on branches indented deeper than the
            // schematic pass.
            return s.Target.Branch.Indentation > _schematic.Indentation;
        } 
    }

    class RouteTransitionFilter : IGraphEdgeFilter
    {
        public bool Accepts(AdjacencyGraph<ISchematicNode, ISchematicEdge> graph, ISchematicEdge edge)
        {
            // After these two guards the out-degree is exactly 1, so the later `outDegree <= 1`
            // terms always hold and the result rests on node type and level transition.
            int outDegree = graph.OutDegree(edge.Target);
            if (outDegree == 0)
                return false;
            if (outDegree > 1)
                return false;
            if (edge.Target.IsLevelTransition)
                return false;
            return edge.Target.NodeType is TreeNodeType.Route 
                || (edge.Target.NodeType is TreeNodeType.Branch && outDegree <= 1) 
                || (edge.Target.NodeType is TreeNodeType.TeeBranch && outDegree <= 1);
        }
    }


    class SameDirectionFilter : IGraphEdgeFilter
    {
        public bool Accepts(AdjacencyGraph<ISchematicNode, ISchematicEdge> graph, ISchematicEdge edge)
        {
            int outDegree = graph.OutDegree(edge.Target);
            if (outDegree == 0)
                return false;
            if (outDegree > 1)
                return false;
            // The node-type result is worked out first but returned only after the checks on same
            // level, level transition and transition direction.
            bool result = edge.Target.NodeType == TreeNodeType.Route;
            result |= edge.Target.NodeType == TreeNodeType.Branch && outDegree <= 1;  
            if (!GraphExtensions.IsSameLevel(edge.Source, edge.Target))
                return false;
            if (edge.Target.IsLevelTransition)
                return false;
            if (edge.Source.TransitionDirection != edge.Target.TransitionDirection)
                return false;
            // Rejects the edge when the target's single child branches into more than one outgoing
            // edge.
            if (graph.OutEdges(edge.Target).Any(e => graph.OutDegree(e.Target) > 1))
                return false;
            return result;
        }
    }
}
