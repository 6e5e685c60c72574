/*
 * Collapses chains of edges accepted by a filter. It runs a depth-first walk from a fixed start
 * node. Children are handled before their parent, so by the time an accepted edge is bypassed, the
 * subtree below its target has already been rewritten. Bypassing links the edge's source directly
 * to each of the target's successors. It also records the skipped node among the new edge's median
 * nodes.
 */
using System.Collections.Generic;
using System.Linq;
using App.Spreadsheets;
using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Models.Schematic.Actions;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using ExportProperties;
using Numerics;
using QuikGraph;

namespace BranchRouting
{
    internal class ChainCollapser : IGraphActions
    {
        private readonly ISchematicNode snode;
        private readonly IGraphEdgeFilter filter;
        /// <summary>
        /// This set is never cleared, so it persists across Execute calls. A second run on the same
        /// instance skips nodes visited earlier. It also stops the recursion from looping on
        /// cycles.
        /// </summary>
        private readonly HashSet<ISchematicNode> visitedNodes;

        public ChainCollapser(ISchematicNode snode, IGraphEdgeFilter filter)
        {
            this.snode = snode;
            this.filter = filter;
            this.visitedNodes = new HashSet<ISchematicNode>();
        }

        private AdjacencyGraph<ISchematicNode, ISchematicEdge> DFS(AdjacencyGraph<ISchematicNode, ISchematicEdge> graph, ISchematicNode node)
        {
            if (!graph.ContainsVertex(node)) { return graph; }
            if (visitedNodes.Contains(node)) { return graph; }

            visitedNodes.Add(node);
            // The sorted edge list is copied before recursing. Edges that a bypass adds to this
            // node are therefore not filtered in this pass.
            var sortedOutEdges = graph.OutEdges(node).OrderBy(x => GraphExtensions.NodeDistance(x.Source, x.Target)).ToList();
            foreach (var edge in sortedOutEdges)
            {
                DFS(graph, edge.Target);
            }

            foreach (var edge in sortedOutEdges)
            {
                if (filter.Accepts(graph, edge))
                {
                    RearrangeEdge(graph, edge);
                }
            }

            return graph;
        }

        private void RearrangeEdge(AdjacencyGraph<ISchematicNode, ISchematicEdge> graph, ISchematicEdge edge)
        {
            var outEdges = graph.OutEdges(edge.Target).ToList();
            foreach (var oedge in outEdges)
            {
                // For a chain A→B→C with A→B accepted, this produces A→C. Its medians are the B→C
                // medians, then B, then the A→B medians.
                var newEdge = new SchematicEdge(edge.Source, oedge.Target, oedge.Tag)
                {
                    IsMainEdge = edge.IsMainEdge,
                    MedianNodes = oedge.MedianNodes.Concat(new List<ISchematicNode> { edge.Target }).Concat(edge.MedianNodes) 
                };

                graph.AddEdge(newEdge);
                graph.RemoveEdge(oedge);
            }

            if (edge.Source is SchematicElementNode sen2)
            {
                // The source takes over the bypassed node's level-transition flag and direction.
                // Without this, the transition would be lost once that node is skipped.
                if (edge.Target.IsLevelTransition)
                {
                    sen2.IsLevelTransition = edge.Target.IsLevelTransition;
                    sen2.TransitionDirection = edge.Target.TransitionDirection;
                }
            }
            graph.RemoveEdge(edge);
        }

        public AdjacencyGraph<ISchematicNode, ISchematicEdge> Execute(AdjacencyGraph<ISchematicNode, ISchematicEdge> graph)
        {
            return DFS(graph, snode);
        }
    }
}
