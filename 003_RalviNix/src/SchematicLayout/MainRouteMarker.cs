/*
 * Marks the nodes of a main route that starts at a root node. It clears every IsOnMainRoute flag,
 * then fills SubTreeDiameter and MaxChildrenDiameter by a recursive pass from the root. It then
 * walks from the root, taking one preferred out-edge per node. The walk is a single path that ends
 * at a leaf or at a node already visited. The measuring set is kept on the instance and never
 * cleared.
 */
using RalviNix.SchematicTools.Models.Schematic.Actions;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using QuikGraph;
using System.Collections.Generic;
using System.Linq;

namespace SchematicLayout
{
    class MainRouteMarker : IGraphActions
    {
        private readonly SchematicElementNode _root;
        /// <summary>
        /// Because this set is never cleared, a second Execute on the same instance reuses the
        /// stored SubTreeDiameter of nodes already measured.
        /// </summary>
        private readonly HashSet<ISchematicNode> _visitedEdges;

        public MainRouteMarker(SchematicElementNode root)
        {
            _root = root;
            _visitedEdges = new HashSet<ISchematicNode>();
        }

        public AdjacencyGraph<ISchematicNode, ISchematicEdge> Execute(AdjacencyGraph<ISchematicNode, ISchematicEdge> graph)
        {
            // set all fields to default value:
            foreach (var node in graph.Vertices)
            {
                ((SchematicElementNode)node).IsOnMainRoute = false;
            }
            // calculate diameter values
            CalculateMaxWidthOfSubTree(graph, _root);

            // walk the main route from the root

            var stack = new Stack<SchematicElementNode>();
            // Only one child is pushed per node, so this set just stops the walk when it reaches a
            // node a second time.
            var visitedNodes = new HashSet<SchematicElementNode>();
            stack.Push(_root);

            while (stack.Count > 0)
            {
                var currentNode = stack.Pop();
                if (!visitedNodes.Contains(currentNode))
                {
                    visitedNodes.Add(currentNode);
                    currentNode.IsOnMainRoute = true;
                    if (graph.TryGetOutEdges(currentNode, out IEnumerable<ISchematicEdge> outEdges))
                    {
                        // An edge whose target has the same Id as its source comes first, because
                        // true sorts before false when descending. Ties go to the larger connector
                        // diameter, then the target's MaxChildrenDiameter, then its
                        // SubTreeDiameter. With diameters 0.1 and 0.2 and neither Id equal, the
                        // 0.2 edge wins.
                        var edge = outEdges.OrderByDescending(e => e.Target.Id.Equals(e.Source.Id))
                                           .ThenByDescending(e => e.ConnectorSize.Diameter)
                                           .ThenByDescending(e => e.Target.MaxChildrenDiameter)
                                           .ThenByDescending(e => e.Target.SubTreeDiameter)
                                           .FirstOrDefault();
                        if (edge != null)
                        {
                            stack.Push((SchematicElementNode)edge.Target);
                        }
                    }
                }
            }

            return graph;
        }



        private double CalculateMaxWidthOfSubTree(AdjacencyGraph<ISchematicNode, ISchematicEdge> graph, SchematicElementNode node)
        {
            // Leaves return 0 without writing SubTreeDiameter, so their stored value stays
            // whatever it already was.
            if (graph.IsOutEdgesEmpty(node))
            {
                return 0;
            }
            // A node already in the set returns its stored value. This also ends recursion on
            // cycles.
            if(_visitedEdges.Contains(node))
            {
                return node.SubTreeDiameter;
            }
            _visitedEdges.Add(node);
            var edges =graph.OutEdges(node).ToList();
            edges.ForEach(e => CalculateMaxWidthOfSubTree(graph, (SchematicElementNode)e.Target));
            // The source of every edge is this node, so the second sum is the node's Length times
            // the total connector diameter. For a Length of 2, diameters 0.5 and 0.25, and child
            // values of 0, the result is 1.5.
            node.SubTreeDiameter = edges.Sum(e => e.Target.SubTreeDiameter) + edges.Sum(e => e.ConnectorSize.Diameter * e.Source.Length);
            // Max is safe here because leaves returned earlier, so there is at least one edge.
            node.MaxChildrenDiameter = edges.Max(e => e.ConnectorSize.Diameter);
            return node.SubTreeDiameter;
        }
    }
}
