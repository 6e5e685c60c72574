/*
 * Lays out a schematic graph level by level and returns node positions plus a vertical offset for
 * each level. Create copies the input graph, runs LevelSplitter and ComponentAssigner on the copy,
 * and walks the result depth-first from the start vertex to group nodes into per-level components
 * joined by component edges. It then ranks those components recursively so that each branch sits
 * at or beyond its source node's rank. Next it runs the shared tree layout on each level
 * separately. Finally it stacks the levels by descending elevation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using RalviNix.SchematicTools.Models.Schematic.Actions;
using RalviNix.SchematicTools.Models.Schematic.Graph;

using App.Spreadsheets;
using BranchRouting;
using Numerics;

using QuikGraph;
using QuikGraph.Algorithms.Search;

namespace SchematicLayout
{
    internal class LevelLayoutEngine : IVisualSchematicFactory
    {
        /// <summary>
        /// One layout engine serves every level, so its VertexLocations are copied out right after
        /// each Layout call and before the next level is laid out.
        /// </summary>
        private readonly TreeLayoutEngine<ISchematicNode, ISchematicEdge> algo;
        private readonly IEnumerable<ILevel> levels;
        /// <summary>
        /// Passed both as the layer spacing and to the transition cost function, so changing it
        /// alters spacing and cost together.
        /// </summary>
        private const int verticalLayerSeparation = 85;
        private const int horizontalVertexSeparation = 75;
        private const int componentAlign = 6;
        /// <summary>
        /// Gap added below each level's lowest node when VisualizeLevels accumulates level offsets;
        /// the local of the same name in Create is a different value.
        /// </summary>
        private const int levelsOffset = 65;

        public LevelLayoutEngine(IEnumerable<ILevel> levels)
        {
            this.levels = levels;
            var successorSelector = new BranchSuccessorSelector();
            var costFunction = new TransitionCostFunction(verticalLayerSeparation);

            algo = new TreeLayoutEngine<ISchematicNode, ISchematicEdge>(horizontalVertexSeparation, verticalLayerSeparation, successorSelector, costFunction);
        }

        public VisualSchematic Create(ElementGraph fullGraph, ISchematicNode startVertex)
        {
            var graph = CreateSchematicGraph(fullGraph, startVertex);

            // Must run before VisualizeLevels, which reads the unshifted Y values to size each
            // level.
            var nodeLocations = VisualizeSchematic(graph);

            var levelsOffset = VisualizeLevels(graph, nodeLocations);
            ShiftVertices(graph, levelsOffset, nodeLocations);

            return new VisualSchematic { LevelsOffset = levelsOffset, NodeLocations = nodeLocations };
        }

        /// <summary>
        /// Numbers every node in breadth-first discovery order from each level's root, highest
        /// elevation first, so a lower id means a higher level or earlier discovery. A node reached
        /// from two levels would make Add throw.
        /// </summary>
        private Dictionary<ISchematicNode,int> CreateNodeTable(LevelGraph graph)
        {
            int nodeId = 0;
            var table = new Dictionary<ISchematicNode, int>();
            var orderedLevels = graph.Vertices.OrderByDescending(l => l.Level.Elevation);
            foreach (var level in orderedLevels)
            {
                var bfsAlgorithm = new BreadthFirstSearchAlgorithm<ISchematicNode, ISchematicEdge>(level.InternalGraph);
                bfsAlgorithm.DiscoverVertex += node => table.Add(node, nodeId++) ;
                bfsAlgorithm.Compute(level.Root);
            }
            return table;
        }

        /// <summary>
        /// Each DFS start vertex opens a new component. A tree edge inside one ComponentId extends
        /// the source's component, while a tree edge crossing ComponentIds links the source's
        /// component to a component rooted at the target whose Parent is the edge source.
        /// </summary>
        private LevelComponentGraph OrderLevelComponents(IVertexAndEdgeListGraph<ISchematicNode, ISchematicEdge> levelGraph, ISchematicNode startVertex)
        {
            var levelComponentGraph = new LevelComponentGraph();

            var dfsAlgorithm = new DepthFirstSearchAlgorithm<ISchematicNode, ISchematicEdge>(levelGraph);
            dfsAlgorithm.StartVertex += node =>
            {
                var levelComponent = new LevelComponent(node);
                levelComponent.InternalGraph.AddVertex(node);
                levelComponentGraph.AddVertex(levelComponent);
            };
            dfsAlgorithm.TreeEdge += edge =>
            {
                // The source was discovered before its tree edge fires, so its component already
                // exists; First throws otherwise.
                var sourceComponent = levelComponentGraph.Vertices.First(l => l.ComponentId == edge.Source.ComponentId);
                if (edge.Source.ComponentId == edge.Target.ComponentId)
                {
                    sourceComponent.InternalGraph.AddVerticesAndEdge(edge);
                }
                else
                {
                    var targetComponent = GraphExtensions.GetOrAddVertex<ILevelComponent, ILevelEdge>(levelComponentGraph,
                        new LevelComponent(edge.Target)
                        {
                            Parent = edge.Source
                        });
                    targetComponent.InternalGraph.AddVertex(edge.Target);
                    levelComponentGraph.AddEdge(new LevelComponentEdge(sourceComponent, targetComponent, edge));
                }
            };
            dfsAlgorithm.Compute(startVertex);
            return levelComponentGraph;
        }

        /// <summary>
        /// The actions run on graph.Clone() rather than on the argument. ComponentAssigner sets the
        /// ComponentId values that OrderLevelComponents later compares.
        /// </summary>
        private ElementGraph FlattenSchematicGraph(ElementGraph graph)
        {
            var flattenGraph = graph.Clone();
            var actions = new List<IGraphActions> { new LevelSplitter(levels), new ComponentAssigner() };
            flattenGraph.RunActions(actions);
            return flattenGraph;
        }

        private LevelGraph CreateSchematicGraph(ElementGraph graph, ISchematicNode startVertex)
        {
            var flattenGraph = FlattenSchematicGraph(graph);
            var layoutVisualGraph = OrderLevelComponents(flattenGraph, startVertex);

            var visualBuilder = new LevelGraph();

            // Components are added in their roots' NodeIndex order, and each level is created on
            // its first component, so rank order inside a level follows that order.
            foreach (var node in layoutVisualGraph.Vertices.OrderBy(l => l.Root.NodeIndex))
            {
                if (!visualBuilder.ContainsLevel(node.Level))
                {
                    var level = new SchematicLevel(node.Level);
                    visualBuilder.AddVertex(level);
                }
                visualBuilder[node.Level].AddComponent(node);
            }

            // First throws if no component holds the start vertex.
            var rootComponent = layoutVisualGraph.Vertices.First(c => c.InternalGraph.ContainsVertex(startVertex));
            var rootOffset = visualBuilder[rootComponent.Level].Rank(rootComponent.Root);
            var nodeTable = CreateNodeTable(visualBuilder);
            // Built from the caller's graph, not the flattened copy, and grouped by Level for the
            // exclusion check in the recursive nesting.
            var startingNodeIds = graph.Vertices.ToLookup(l => l.Level);
            RecursivelyNestSchematicGraph(layoutVisualGraph, rootComponent, rootOffset, visualBuilder, nodeTable, startingNodeIds);

            return visualBuilder;
        }

        /// <summary>
        /// Returns a new dictionary with every point moved by globalShift and leaves the input
        /// dictionary as it was.
        /// </summary>
        private Dictionary<ISchematicNode, Point> ShiftVertices(Dictionary<ISchematicNode, Point> nodesLocations, Point globalShift)
        {
            Dictionary<ISchematicNode, Point> result = new Dictionary<ISchematicNode, Point>();
            foreach (var nodeLocation in nodesLocations)
            {
                result.Add(nodeLocation.Key, new Point(nodeLocation.Value.X + globalShift.X, nodeLocation.Value.Y + globalShift.Y));
            }
            return result;
        }

        /// <summary>
        /// Moves each level down by 32 plus the cumulative offset of the level above it. For
        /// example, with offsets 100 and 250 for elevations 10 and 0, the first level's nodes move
        /// by 32 and the second level's by 132.
        /// </summary>
        private static void ShiftVertices(LevelGraph schematicGraph, Dictionary<ILevel, double> levelsOffset, Dictionary<ISchematicNode, Point> nodeLocations)
        {
            double prevOffset = 0;
            foreach (var item in levelsOffset.OrderByDescending(p => p.Key.Elevation))
            {
                ILevel level = item.Key;
                double offset = item.Value;
                double padding = 32 + prevOffset;
                foreach (var node in schematicGraph[level].InternalGraph.Vertices)
                {
                    nodeLocations[node] = new Point(nodeLocations[node].X, nodeLocations[node].Y + padding);
                }
                prevOffset = offset;
            }
        }

        /// <summary>
        /// Offsets accumulate from the highest elevation down. For example, max Y 35 then 85 gives
        /// 35+65=100, then 100+85+65=250. Max throws if a level has no vertices.
        /// </summary>
        private Dictionary<ILevel, double> VisualizeLevels(LevelGraph graph, Dictionary<ISchematicNode, Point> nodeLocation)
        {
            var yOffsets = new Dictionary<ILevel, double>();
            var maxElevationHeight = 0.0;
            foreach (var g in graph.Vertices.OrderByDescending(v => v.Level.Elevation))
            {
                var maxHeight = g.InternalGraph.Vertices.Max(n => nodeLocation[n].Y);
                maxElevationHeight += maxHeight + levelsOffset;
                yOffsets.Add(g.Level, maxElevationHeight);
            }
            return yOffsets;
        }

        /// <summary>
        /// Each level is laid out from its own root with a rectangular duct shape. Add throws if a
        /// node appears in two levels.
        /// </summary>
        private Dictionary<ISchematicNode, Point> VisualizeSchematic(LevelGraph graph)
        {
            var table = new Dictionary<ISchematicNode, Point>();
            foreach (var level in graph.Vertices)
            {
                algo.Layout(level.InternalGraph, level.Root, DuctShape.Rectangular);

                foreach (var item in algo.VertexLocations)
                {
                    table.Add(item.Key, item.Value);
                }
            }
            return table;
        }

        /// <summary>
        /// Places the component root at offset, then handles each outgoing component edge in target
        /// NodeIndex order and recurses into the target at the offset chosen for that edge's source
        /// node, so ranks grow depth-first.
        /// </summary>
        private void RecursivelyNestSchematicGraph(LevelComponentGraph schematicGraph, ILevelComponent component, int offset, LevelGraph result, Dictionary<ISchematicNode, int> table, ILookup<ILevel, ISchematicNode> schematicNodesIds)
        {
            var table2 = table;
            var level = result[component.Level];
            level.ShiftNode(component.Root, offset);
            foreach (var edge in schematicGraph.OutEdges(component).OrderBy(z => z.Tag.Target.NodeIndex))
            {
                var source = edge.Tag.Source;
                var requiredOffset = level.Rank(source);

                var desired = FindDesiredHeight(schematicGraph, edge.Target, edge.Direction, result);
                // The source must not move above its current rank and should line up with the
                // tallest component further along the same direction.
                var finalOffset = Math.Max(requiredOffset, desired);
                // Collects the ranks of same-level nodes with a lower NodeIndex that come before
                // the source in the node table for risers, or after it for droppers.
                HashSet<int> excludeIds = new HashSet<int>(
                    schematicNodesIds[level.Level]
                    .Where(h => h.NodeIndex < source.NodeIndex)
                    .Where(n => table2.ContainsKey(n))
                    .Where(h => (table2[source] > table2[h] && edge.Direction == LevelEdgeDirection.Riser) ||
                    (table2[source] < table2[h] && edge.Direction == LevelEdgeDirection.Dropper))
                    .Select(l => level.Rank(l)));
                // Steps past occupied ranks. For example, if finalOffset is 4 and excludeIds holds
                // {4,5}, the loop ends at 6.
                while (excludeIds.Contains(finalOffset))
                {
                    finalOffset++;
                }

                level.ShiftNode(source, finalOffset);

                RecursivelyNestSchematicGraph(schematicGraph, edge.Target, finalOffset, result, table2, schematicNodesIds);
            }
        }

        /// <summary>
        /// Follows a chain, not a tree: from each component it takes only the outgoing edge with
        /// the lowest target NodeIndex in the given direction and keeps the highest root rank seen.
        /// It returns 0 when every rank is 0 or less, and stops only when a component has no such
        /// edge.
        /// </summary>
        private int FindDesiredHeight(LevelComponentGraph schematicGraph, ILevelComponent component, LevelEdgeDirection direction, LevelGraph result)
        {
            int desiredHeight = 0;
            var stack = new Stack<ILevelComponent>();
            stack.Push(component);
            while (stack.Count > 0)
            {
                var currentComponent = stack.Pop();
                int rank = result[currentComponent.Level].Rank(currentComponent.Root);
                if (rank > desiredHeight)
                {
                    desiredHeight = rank;
                }
                var edge = schematicGraph
                    .OutEdges(currentComponent)
                    .OrderBy(e => e.Tag.Target.NodeIndex)
                    .FirstOrDefault(e => e.Direction == direction);
                if (edge != null) stack.Push(edge.Target);
            };

            return desiredHeight;
        }
    }
}
