/*
 * Walks depth-first from the root given to the constructor and sets ContainsRiser on element
 * nodes. Children are handled before their parent, so a parent can take over a riser found under
 * its main edge. The visited set is an instance field that is never cleared, so a second Execute
 * on the same instance skips every node it has already seen.
 */
using System.Collections.Generic;
using System.Linq;
using App.Spreadsheets;
using RalviNix.SchematicTools.Models.Schematic.Actions;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using QuikGraph;

namespace BranchRouting
{
    class RiserMarker : IGraphActions
    {
        private readonly HashSet<ISchematicNode> VisitedNodes;
        private readonly ISchematicNode RootElement;

        public RiserMarker(ISchematicNode rootElement)
        {
            VisitedNodes = new HashSet<ISchematicNode>();
            this.RootElement = rootElement;
        }

        public AdjacencyGraph<ISchematicNode, ISchematicEdge> Execute(AdjacencyGraph<ISchematicNode, ISchematicEdge> graph)
        {
            this.TraverseFS(graph, RootElement);
            return graph;
        }

        private void TraverseFS(AdjacencyGraph<ISchematicNode, ISchematicEdge> graph, ISchematicNode currentNode)
        {
            // Each node is processed once, which also stops the recursion on cycles or on nodes
            // reached by more than one path.
            if (VisitedNodes.Contains(currentNode))
            {
                return;
            }

            VisitedNodes.Add(currentNode);

            if (graph.OutDegree(currentNode) == 0)
            {
                return;
            }

            // The walk does not continue below a node that is not a SchematicElementNode, so its
            // children are reached only through other paths.
            if (!(currentNode is SchematicElementNode sourceElementNode))
            {
                return;
            }

            var outEdges = graph.OutEdges(currentNode).ToList();

            // Traverse children first
            outEdges.ForEach(edge => this.TraverseFS(graph, edge.Target));

            // If any of outs is not on the same level assume it contains riser
            sourceElementNode.ContainsRiser = outEdges.Any(
                edge => !GraphExtensions.IsSameLevel(edge.Source, edge.Target));

            // This reads the child's flag after the recursive call above has set it, unless that
            // child was already on the current path. As a result, riser status climbs upward only
            // along main edges.
            sourceElementNode.ContainsRiser |= outEdges.Where(
                edge => edge.IsMainEdge).Any(edge => edge.Target.ContainsRiser);
        }

    }
}
