/*
 * Numbers the nodes reachable from the start node in depth-first pre-order, storing each number in
 * NodeIndex and returning the same graph. Out-edges are sorted before being pushed on a stack, so
 * the edge sorted last is followed first.
 */
using App.Spreadsheets;
using RalviNix.SchematicTools.Extensions;
using RalviNix.SchematicTools.Models.Schematic.Actions;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using QuikGraph;
using System.Linq;

namespace SchematicLayout
{
    internal class NodeIndexer : IGraphActions
    {
        private readonly ISchematicNode _startNode;

        public NodeIndexer(ISchematicNode startNode)
        {

            _startNode = startNode;
        }

        public AdjacencyGraph<ISchematicNode, ISchematicEdge> Execute(AdjacencyGraph<ISchematicNode, ISchematicEdge> graph)
        {
            var count = 0;
            var stack = new System.Collections.Generic.Stack<ISchematicNode>();
            var visited = new System.Collections.Generic.HashSet<ISchematicNode>();
            stack.Push(_startNode);

            while (stack.Count > 0)
            {
                var node = stack.Pop() as SchematicElementNode;
                // A node reached by several paths keeps the number from its first pop, and later
                // pops of it are skipped.
                if (visited.Contains(node))
                {
                    continue;
                }
                visited.Add(node);
                node.NodeIndex = count++;

                // Because the stack is last-in first-out, a level-transition target sorts last and
                // is numbered next, and among equal keys the target with the smallest NodeDistance
                // is visited first.
                foreach (var edge in graph.OutEdges(node)
                    .OrderBy(e => e.Target.IsLevelTransition)
                    .ThenByDescending(e => e.Target.IsOnMainRoute)
                    .ThenBy(e => e.Target.ContainsRiser)
                    .ThenByDescending(e => e.IsMainEdge)
                    .ThenByDescending(e => GraphExtensions.NodeDistance(node, e.Target)))
                {
                    stack.Push(edge.Target);
                }
            }

            return graph;
        }
    }
}
