using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using App.Spreadsheets;
using RalviNix.SchematicTools;
using RalviNix.SchematicTools.Extensions;
using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using Numerics;

namespace SchematicLayout
{
    /// <summary>
    /// This class constructs an x,y coordinate graph given an element connectivity graph.
    /// <para />
    /// The x,y coordinate graph can later be used to transform points in the element connectivity 
    /// graph into a new coordinate system for schematically representing said elements.  
    /// <para />
    /// Elevation levels are maintained. This algorithm does not model sloped connections.
    /// </summary>
    internal class TreeSchematicLayout : IVisualSchematicFactory
    {
        #region Fields and Constants

        /// <summary>
        /// Grid size in the X Axis
        /// </summary>
        private const int GridSizeX = 64;

        /// <summary>
        /// Grid size in the Y Axis
        /// </summary>
        private const int GridSizeY = 54;

        /// <summary>
        /// The precision delta value
        /// </summary>
        private const double Epsilon = 0.001;

        /// <summary>
        /// The maximum distance between 2 linear nodes for using an unmodified edge direction
        /// </summary>
        private readonly double _maxElevationDistance = 2d;

        /// <summary>
        /// A node metadata dictionary where the key is a node and the value is the node's metadata
        /// </summary>
        private IDictionary<ISchematicNode, RouteNode> _nodes = new Dictionary<ISchematicNode, RouteNode>();

        #endregion

        /// <summary>
        /// Creates a new instance of the <see cref="TreeSchematicLayout" />
        /// </summary>
        /// <param name="levels">A collection of <see cref="ILevel" /></param>
        /// <param name="maxElevationDistance">Maximum distance between two consecutive nodes along the Z axis before starting a new diagramming line</param>
        public TreeSchematicLayout(IEnumerable<ILevel> levels, double maxElevationDistance)
        {
            _maxElevationDistance = maxElevationDistance;
        }

        #region Public Methods

        /// <summary>
        /// Builds a <see cref="VisualSchematic" /> given an element graph
        /// </summary>
        /// <param name="elementGraph">An element directional graph</param>
        /// <param name="entryPoint">The root node to start the transversal from</param>
        /// <returns></returns>
        public VisualSchematic Create(ElementGraph elementGraph, ISchematicNode entryPoint)
        {
            // Maintain a dictionary with node metadata
            InitializeNodes(elementGraph);

            // First Pass assigns relative edge directions & converts 3D view to 2D view
            SortOrthogonalEdges(elementGraph);
            // Depth-first walk from the entry point that stamps each reached child with a
            // direction; nodes not reachable by out edges keep their default direction.
            TransformTo2DView(elementGraph, entryPoint);

            // Second Pass assigns grid coordinates to every node
            InitializeSecondPassGraph(elementGraph, entryPoint);
            // Pruning runs before collision removal so that collapsed linear runs are shifted
            // before spacing is measured.
            PruneRedundantNodes(elementGraph, entryPoint);
            // This is computed here for its side effect of offsetting Y per level; the returned
            // ranges are recomputed after collisions are removed.
            var minMaxYPerLevel = DefineElevationLevelSpacing(elementGraph); // create mapping of elevation to max Y

            // Each loop stops at the first pass that changes nothing; 500 passes bound the work
            // when the shifts keep oscillating.
            int iterationCount = 500;
            for (int i = 0; i < iterationCount; i++)
            {
                if (!RemoveCollisions(elementGraph, entryPoint))
                {
                    break;
                }
            }

            // Levels are re-spaced after collisions are resolved, and these ranges feed the final
            // level offsets.
            minMaxYPerLevel = DefineElevationLevelSpacing(elementGraph);
            for (int i = 0; i < iterationCount; i++)
            {
                // Parallel slides run first with the right branch traversed last, and then
                // perpendicular slides run with it first.
                if (!StretchChildren(elementGraph, entryPoint, false))
                {
                    break;
                }
            }

            for (int i = 0; i < iterationCount; i++)
            {
                if (!StretchChildren(elementGraph, entryPoint, true))
                {
                    break;
                }
            }

            // Final Pass transforms x & y range into point coordinates
            var locations = ConvertSchematicGraph();
            var levelOffsets = ConvertElevationGraph(minMaxYPerLevel);
            var visualSchematic = new VisualSchematic
            {
                LevelsOffset = levelOffsets,
                NodeLocations = locations,
            };

            return visualSchematic;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Initializes every node in the graph with metadata
        /// </summary>
        /// <param name="graph"></param>
        private void InitializeNodes(ElementGraph graph)
        {
            foreach (var node in graph.Vertices)
            {
                // Add throws on a duplicate key, so a second call to Create on the same instance
                // fails; the map is never cleared.
                _nodes.Add(node, new RouteNode());
            }
        }

        #endregion

        #region First Pass Graph Construction

        /// <summary>
        /// Converts 3D view to 2D view & assigns initial node types
        /// <para />
        /// All initial edge directions are deterministically set during this first pass
        /// </summary>
        /// <param name="graph">The network to traverse</param>
        /// <param name="entryPoint">The node to start traversing the network from</param>
        private void TransformTo2DView(ElementGraph graph, ISchematicNode entryPoint)
        {
            /* This first section converts the 3D graph to 2D by traversing the network
             * in a depth-first order, and assigning edge directions to nodes.
             */
            var queue = new Stack<ISchematicNode>();
            var visited = new HashSet<ISchematicNode>();
            queue.Push(entryPoint);
            visited.Add(entryPoint);
            while (queue.Count > 0)
            {
                var currentNode = queue.Pop();
                var children = graph.OutEdges(currentNode);
                foreach (var edge in children)
                {
                    var childNode = edge.Target;
                    if (!visited.Contains(childNode))
                    {
                        // The default Tee is a horizontal step; only strongly vertical edges or
                        // reducer siblings on a branching node turn up or down.
                        var edgeDirection = FittingKind.Tee;
                        double deltaX = childNode.LocationPoint.X - currentNode.LocationPoint.X;
                        double deltaY = childNode.LocationPoint.Y - currentNode.LocationPoint.Y;
                        double deltaZ = childNode.LocationPoint.Z - currentNode.LocationPoint.Z;
                        // Coincident points inherit the parent's direction so that zero-length
                        // connections don't break a run.
                        if (deltaX.IsAlmostEqual(0, 1e-05) && deltaY.IsAlmostEqual(0, 1e-05) && deltaZ.IsAlmostEqual(0, 1e-05))
                        {
                            edgeDirection = _nodes[currentNode].EdgeDirection;
                        }
                        else if (Math.Abs(deltaZ) > Math.Abs(deltaX) && Math.Abs(deltaZ) > Math.Abs(deltaY))
                        {
                            // At a branch, or on a run that is already vertical, the vertical
                            // direction is kept only when Z still moves the same way, so a riser
                            // isn't reversed mid-run.
                            if (children.Count() > 1 || _nodes[currentNode].IsVerticalEdge())
                            {
                                if (_nodes[currentNode].EdgeDirection == FittingKind.TeeSmall && deltaZ > Epsilon)
                                {
                                    edgeDirection = FittingKind.TeeSmall;
                                }
                                else if (_nodes[currentNode].EdgeDirection == FittingKind.Cross && deltaZ < -Epsilon)
                                {
                                    edgeDirection = FittingKind.Cross;
                                }
                            }
                            else
                            {
                                // On a plain single-child run, a vertical step counts only beyond
                                // _maxElevationDistance. For example, with a limit of 2, a rise of
                                // 1.5 stays Tee and a rise of 2.5 becomes TeeSmall.
                                if (deltaZ > _maxElevationDistance)
                                {
                                    edgeDirection = FittingKind.TeeSmall;
                                }
                                else if (deltaZ < -_maxElevationDistance)
                                {
                                    edgeDirection = FittingKind.Cross;
                                }
                            }
                        }
                        else if (!_nodes[currentNode].IsVerticalEdge() && children.Count() > 1 && _nodes[childNode].RelativeEdgeDirection == FittingKind.Reducer)
                        {
                            // A reducer child of a horizontal two-way branch is forced off the
                            // main line; zero deltaZ goes up.
                            if (deltaZ >= 0)
                            {
                                edgeDirection = FittingKind.TeeSmall;
                            }
                            else
                            {
                                edgeDirection = FittingKind.Cross;
                            }
                        }
                        _nodes[childNode].EdgeDirection = edgeDirection;
                        visited.Add(childNode);
                        queue.Push(childNode);
                    }
                }
            }
        }

        /// <summary>
        /// Assigns the relative edge direction of the children of every node, 
        /// ordering the out edges of two-way nodes by their direction.
        /// </summary>
        /// <param name="graph"></param>
        private void SortOrthogonalEdges(ElementGraph graph)
        {
            foreach (ISchematicNode node in graph.Vertices)
            {
                var outEdges = graph.OutEdges(node);
                if (outEdges.Count() == 1)
                {
                    ISchematicEdge outEdge = outEdges.ElementAt(0);
                    var child = outEdge.Target;
                    // A single child is OPPOSITE when |Direction| is at least 0.5 and SAME
                    // otherwise, so 0.5 itself counts as OPPOSITE.
                    _nodes[child].RelativeEdgeDirection = Math.Abs(outEdge.Direction) >= 0.5 ? FittingKind.OPPOSITE : FittingKind.SAME;
                }
                else if (outEdges.Count() == 2)
                {
                    ISchematicEdge outEdge1 = outEdges.ElementAt(0);
                    ISchematicEdge outEdge2 = outEdges.ElementAt(1);
                    var child1 = outEdge1.Target;
                    var child2 = outEdge2.Target;
                    // The larger Direction becomes CrossSmall and the smaller becomes Reducer; on
                    // a tie the first edge wins CrossSmall.
                    if (outEdge1.Direction >= outEdge2.Direction)
                    {
                        _nodes[child1].RelativeEdgeDirection = FittingKind.CrossSmall;
                        _nodes[child2].RelativeEdgeDirection = FittingKind.Reducer;
                    }
                    else if (outEdge1.Direction < outEdge2.Direction)
                    {
                        _nodes[child1].RelativeEdgeDirection = FittingKind.Reducer;
                        _nodes[child2].RelativeEdgeDirection = FittingKind.CrossSmall;
                    }
                    else
                    {
                        // This branch is reached only when a Direction is NaN, because every
                        // comparison with NaN is false.
                        throw new Exception(Strings.ExceptionForUnevaluatedComparison);
                    }
                }
                else if (outEdges.Count() > 3)
                {
                    throw new Exception(Strings.ExceptionForNodeWithMoreThanThreeNeighbors);
                }
            }
        }

        #endregion

        #region Second Pass Graph Construction

        /// <summary>
        /// Traverses the graph and assigns node properties about the orthogonality & rotation of the graph
        /// </summary>
        /// <param name="graph">Element Graph</param>
        /// <param name="entryPoint">Element Connectivity Entry Node</param>
        private Dictionary<ISchematicNode, Point> InitializeSecondPassGraph(ElementGraph graph, ISchematicNode entryPoint)
        {
            Dictionary<ISchematicNode, Point> solvedXY = new Dictionary<ISchematicNode, Point>();

            var queue = new Stack<ISchematicNode>();
            var visited = new HashSet<ISchematicNode>();
            // The root sits at grid (0,0), runs to the right, and is its own last vertical turn
            // and last right branch.
            _nodes[entryPoint].X = _nodes[entryPoint].Y = 0;
            _nodes[entryPoint].EdgeDirection = FittingKind.Tee;
            _nodes[entryPoint].LastVerticalTurn = entryPoint;
            _nodes[entryPoint].LastRightBranch = entryPoint;
            queue.Push(entryPoint);
            visited.Add(entryPoint);

            while (queue.Count > 0)
            {
                var currentNode = queue.Pop();
                int numberOfEdges = graph.OutEdges(currentNode).Count();
                // The three-edge check must come before the TeeBranch check, because a three-edge
                // node is always routed to the case handler.
                if (numberOfEdges == 3)
                {
                    HandleMultiOutEdgeBranchNode(graph, currentNode, queue, visited);
                }
                else if (currentNode.NodeType == TreeNodeType.TeeBranch)
                {
                    HandleTBranchNode(graph, currentNode, queue, visited);
                }
                else if (numberOfEdges == 2)
                {
                    HandleMultiOutEdgeRegularBranchNode(graph, currentNode, queue, visited);
                }
                else if (numberOfEdges == 1)
                {
                    HandleSingleOutEdgeRegularBranchNode(graph, currentNode, queue, visited);
                }
            }

            // The dictionary is always returned empty; the coordinates live in _nodes.
            return solvedXY;
        }

        /// <summary>
        /// Handles a node with three out edges in elevation
        /// </summary>
        /// <param name="graph">Element Graph</param>
        /// <param name="currentNode">The current node in the graph</param>
        /// <param name="queue">The traversal queue to append to</param>
        /// <param name="visited">All visited nodes</param>
        private void HandleMultiOutEdgeBranchNode(ElementGraph graph, ISchematicNode currentNode, Stack<ISchematicNode> queue, HashSet<ISchematicNode> visited)
        {
            var outEdges = graph.OutEdges(currentNode);
            var numberOfEdges = outEdges.Count();
            // A three-child node on a vertical run is not supported and throws below.
            if (!_nodes[currentNode].IsVerticalEdge() && numberOfEdges == 3)
            {
                // Case 1: Z1 <= Z2 <= Z3
                // Case 2: Z1 <= Z3 <= Z2
                // Case 3: Z2 <= Z1 <= Z3
                // Case 4: Z2 <= Z3 <= Z1
                // Case 5: Z3 <= Z1 <= Z2
                // Case 6: Z3 <= Z2 <= Z1
                var child1 = outEdges.ElementAt(0).Target;
                var child2 = outEdges.ElementAt(1).Target;
                var child3 = outEdges.ElementAt(2).Target;

                // Skip everything if the first child was already visited
                if (visited.Contains(child1))
                {
                    return;
                }

                // The lowest child goes down, the middle child continues to the right, and the
                // highest goes up. With ties, the first matching case decides the order.
                if (child1.LocationPoint.Z <= child2.LocationPoint.Z && child2.LocationPoint.Z <= child3.LocationPoint.Z)
                {
                    // Attach child 1 to parent and mark everything accordingly
                    DownVertex(currentNode, child1);
                    ConnectNodes(currentNode, child2);
                    UpVertex(currentNode, child3);
                    // The down child records this node as its last down branch, and the up child
                    // records it as its last up branch; the middle child inherits both from this
                    // node.
                    _nodes[child1].LastUpBranch = _nodes[currentNode].LastUpBranch;
                    _nodes[child1].LastDownBranch = currentNode;
                    _nodes[child2].LastUpBranch = _nodes[currentNode].LastUpBranch;
                    _nodes[child2].LastDownBranch = _nodes[currentNode].LastDownBranch;
                    _nodes[child3].LastUpBranch = currentNode;
                    _nodes[child3].LastDownBranch = _nodes[currentNode].LastDownBranch;
                    _nodes[child1].LastVerticalTurn = currentNode;
                    _nodes[child2].LastVerticalTurn = _nodes[currentNode].LastVerticalTurn;
                    _nodes[child3].LastVerticalTurn = currentNode;
                }
                else if (child1.LocationPoint.Z <= child3.LocationPoint.Z && child3.LocationPoint.Z <= child2.LocationPoint.Z)
                {
                    DownVertex(currentNode, child1);
                    ConnectNodes(currentNode, child3);
                    UpVertex(currentNode, child2);
                    _nodes[child1].LastUpBranch = _nodes[currentNode].LastUpBranch;
                    _nodes[child1].LastDownBranch = currentNode;
                    _nodes[child3].LastUpBranch = _nodes[currentNode].LastUpBranch;
                    _nodes[child3].LastDownBranch = _nodes[currentNode].LastDownBranch;
                    _nodes[child2].LastUpBranch = currentNode;
                    _nodes[child2].LastDownBranch = _nodes[currentNode].LastDownBranch;
                    _nodes[child1].LastVerticalTurn = currentNode;
                    _nodes[child3].LastVerticalTurn = _nodes[currentNode].LastVerticalTurn;
                    _nodes[child2].LastVerticalTurn = currentNode;
                }
                else if (child2.LocationPoint.Z <= child1.LocationPoint.Z && child1.LocationPoint.Z <= child3.LocationPoint.Z)
                {
                    DownVertex(currentNode, child2);
                    ConnectNodes(currentNode, child1);
                    UpVertex(currentNode, child3);
                    _nodes[child2].LastUpBranch = _nodes[currentNode].LastUpBranch;
                    _nodes[child2].LastDownBranch = currentNode;
                    _nodes[child1].LastUpBranch = _nodes[currentNode].LastUpBranch;
                    _nodes[child1].LastDownBranch = _nodes[currentNode].LastDownBranch;
                    _nodes[child3].LastUpBranch = currentNode;
                    _nodes[child3].LastDownBranch = _nodes[currentNode].LastDownBranch;
                    _nodes[child2].LastVerticalTurn = currentNode;
                    _nodes[child1].LastVerticalTurn = _nodes[currentNode].LastVerticalTurn;
                    _nodes[child3].LastVerticalTurn = currentNode;
                }
                else if (child2.LocationPoint.Z <= child3.LocationPoint.Z && child3.LocationPoint.Z <= child1.LocationPoint.Z)
                {
                    DownVertex(currentNode, child2);
                    ConnectNodes(currentNode, child3);
                    UpVertex(currentNode, child1);
                    _nodes[child2].LastUpBranch = _nodes[currentNode].LastUpBranch;
                    _nodes[child2].LastDownBranch = currentNode;
                    _nodes[child3].LastUpBranch = _nodes[currentNode].LastUpBranch;
                    _nodes[child3].LastDownBranch = _nodes[currentNode].LastDownBranch;
                    _nodes[child1].LastUpBranch = currentNode;
                    _nodes[child1].LastDownBranch = _nodes[currentNode].LastDownBranch;
                    _nodes[child2].LastVerticalTurn = currentNode;
                    _nodes[child3].LastVerticalTurn = _nodes[currentNode].LastVerticalTurn;
                    _nodes[child1].LastVerticalTurn = currentNode;
                }
                else if (child3.LocationPoint.Z <= child1.LocationPoint.Z && child1.LocationPoint.Z <= child2.LocationPoint.Z)
                {
                    DownVertex(currentNode, child3);
                    ConnectNodes(currentNode, child1);
                    UpVertex(currentNode, child2);
                    _nodes[child3].LastUpBranch = _nodes[currentNode].LastUpBranch;
                    _nodes[child3].LastDownBranch = currentNode;
                    _nodes[child1].LastUpBranch = _nodes[currentNode].LastUpBranch;
                    _nodes[child1].LastDownBranch = _nodes[currentNode].LastDownBranch;
                    _nodes[child2].LastUpBranch = currentNode;
                    _nodes[child2].LastDownBranch = _nodes[currentNode].LastDownBranch;
                    _nodes[child3].LastVerticalTurn = currentNode;
                    _nodes[child1].LastVerticalTurn = _nodes[currentNode].LastVerticalTurn;
                    _nodes[child2].LastVerticalTurn = currentNode;
                }
                else if (child3.LocationPoint.Z <= child2.LocationPoint.Z && child2.LocationPoint.Z <= child1.LocationPoint.Z)
                {
                    DownVertex(currentNode, child3);
                    ConnectNodes(currentNode, child2);
                    UpVertex(currentNode, child1);
                    _nodes[child3].LastUpBranch = _nodes[currentNode].LastUpBranch;
                    _nodes[child3].LastDownBranch = currentNode;
                    _nodes[child2].LastUpBranch = _nodes[currentNode].LastUpBranch;
                    _nodes[child2].LastDownBranch = _nodes[currentNode].LastDownBranch;
                    _nodes[child1].LastUpBranch = currentNode;
                    _nodes[child1].LastDownBranch = _nodes[currentNode].LastDownBranch;
                    _nodes[child3].LastVerticalTurn = currentNode;
                    _nodes[child2].LastVerticalTurn = _nodes[currentNode].LastVerticalTurn;
                    _nodes[child1].LastVerticalTurn = currentNode;
                }

                // Children are pushed in edge order, so child3 is processed first by the LIFO
                // stack.
                visited.Add(child1);
                visited.Add(child2);
                visited.Add(child3);
                queue.Push(child1);
                queue.Push(child2);
                queue.Push(child3);
                return;
            }

            throw new Exception(Strings.ExceptionFor3ChildedTBranch);
        }

        /// <summary>
        /// Handles a T branch node with multiple out edges in elevation
        /// </summary>
        /// <param name="graph">Element Graph</param>
        /// <param name="currentNode">The current node in the graph</param>
        /// <param name="queue">The traversal queue to append to</param>
        /// <param name="visited">All visited nodes</param>
        private void HandleTBranchNode(ElementGraph graph, ISchematicNode currentNode, Stack<ISchematicNode> queue, HashSet<ISchematicNode> visited)
        {
            var outEdges = graph.OutEdges(currentNode);
            var numberOfEdges = outEdges.Count();
            if (!_nodes[currentNode].IsVerticalEdge() && numberOfEdges == 2)
            {
                // Case 1: Z1 <= Z2
                // Case 2: Z2 <= Z1
                var child1 = outEdges.ElementAt(0).Target;
                var child2 = outEdges.ElementAt(1).Target;

                // Skip everything if the first child was already visited
                if (visited.Contains(child1))
                {
                    return;
                }
                
                // A branch is split by the first differing level reachable downstream; a higher
                // level goes up. Equal levels fall back to the raw Z of the children.
                var loopLevel1 = FindBinLevel(graph, child1);
                var loopLevel2 = FindBinLevel(graph, child2);
                if (loopLevel1.Elevation > loopLevel2.Elevation)
                {
                    UpVertex(currentNode, child1);
                    DownVertex(currentNode, child2);
                    _nodes[child1].LastUpBranch = currentNode;
                    _nodes[child1].LastDownBranch = _nodes[currentNode].LastDownBranch;
                    _nodes[child2].LastUpBranch = _nodes[currentNode].LastUpBranch;
                    _nodes[child2].LastDownBranch = currentNode;
                }
                else if (loopLevel1.Elevation < loopLevel2.Elevation)
                {
                    DownVertex(currentNode, child1);
                    UpVertex(currentNode, child2);
                    _nodes[child1].LastUpBranch = _nodes[currentNode].LastUpBranch;
                    _nodes[child1].LastDownBranch = currentNode;
                    _nodes[child2].LastUpBranch = currentNode;
                    _nodes[child2].LastDownBranch = _nodes[currentNode].LastDownBranch;
                }
                else
                {
                    if (child1.LocationPoint.Z <= child2.LocationPoint.Z)
                    {
                        DownVertex(currentNode, child1);
                        UpVertex(currentNode, child2);
                        _nodes[child1].LastUpBranch = _nodes[currentNode].LastUpBranch;
                        _nodes[child1].LastDownBranch = currentNode;
                        _nodes[child2].LastUpBranch = currentNode;
                        _nodes[child2].LastDownBranch = _nodes[currentNode].LastDownBranch;
                    }
                    else
                    {
                        UpVertex(currentNode, child1);
                        DownVertex(currentNode, child2);
                        _nodes[child1].LastUpBranch = currentNode;
                        _nodes[child1].LastDownBranch = _nodes[currentNode].LastDownBranch;
                        _nodes[child2].LastUpBranch = _nodes[currentNode].LastUpBranch;
                        _nodes[child2].LastDownBranch = currentNode;
                    }
                }
                // Both children of a T branch treat this node as their last vertical turn, so
                // collision offsets stop here.
                _nodes[child1].LastVerticalTurn = currentNode;
                _nodes[child2].LastVerticalTurn = currentNode;

                visited.Add(child1);
                visited.Add(child2);
                queue.Push(child1);
                queue.Push(child2);
                return;
            }

            throw new Exception(Strings.ExceptionFor3ChildedTBranch);
        }

        /// <summary>
        /// Handles elbows (and other nodes with 2 out edges) in the second pass
        /// </summary>
        /// <param name="graph">The element graph</param>
        /// <param name="currentNode">The node to inspect</param>
        /// <param name="queue">The traversal queue</param>
        /// <param name="visited">The visited set</param>
        private void HandleMultiOutEdgeRegularBranchNode(ElementGraph graph, ISchematicNode currentNode, Stack<ISchematicNode> queue, HashSet<ISchematicNode> visited)
        {
            var outEdges = graph.OutEdges(currentNode);
            var parentDirection = _nodes[currentNode].EdgeDirection;
            foreach (var edge in outEdges)
            {
                var childNode = edge.Target;
                if (!visited.Contains(childNode))
                {
                    // Derive Starting X & Y locations between nodes differently hierarchically
                    // First, check if the connecting edge is a T Branch
                    // Second, check for elevation changes along the Z axis
                    // Third, check the current direction of the parent edge AND child edge
                    if (childNode.NodeType == TreeNodeType.TeeBranch)
                    {
                        ConnectRightFirst(currentNode, childNode);
                    }
                    else if (currentNode.Level.Elevation < childNode.Level.Elevation)
                    {
                        ConnectUpFirst(currentNode, childNode);
                    }
                    else if (currentNode.Level.Elevation > childNode.Level.Elevation)
                    {
                        ConnectDownFirst(currentNode, childNode);
                    }
                    else if (_nodes[childNode].RelativeEdgeDirection == FittingKind.CrossSmall)
                    {
                        if (parentDirection == FittingKind.Tee)
                        {
                            ConnectRightFirst(currentNode, childNode);
                        }
                        else if (parentDirection == FittingKind.TeeSmall)
                        {
                            ConnectUpFirst(currentNode, childNode);
                        }
                        else if (parentDirection == FittingKind.Cross)
                        {
                            ConnectDownFirst(currentNode, childNode);
                        }
                        else
                        {
                            throw new Exception($"Unexpected state, parent node {childNode} direction is not accounted for");
                        }
                    }
                    else if (_nodes[childNode].RelativeEdgeDirection == FittingKind.Reducer)
                    {
                        if (parentDirection == FittingKind.TeeSmall)
                        {
                            ConnectRightFirst(currentNode, childNode);
                        }
                        else if (parentDirection == FittingKind.Cross)
                        {
                            ConnectRightFirst(currentNode, childNode);
                        }
                        else if (parentDirection == FittingKind.Tee)
                        {
                            var loopLevel = FindBinLevel(graph, childNode);
                            // For a reducer on a horizontal run, the downstream level decides the
                            // side; on the same level, the nearest differing Z found by DFS
                            // decides, and a tie goes up.
                            if (loopLevel.CompareTo(childNode.Level) > 0)
                            {
                                ConnectUpFirst(currentNode, childNode);
                            }
                            else if (loopLevel.CompareTo(childNode.Level) < 0)
                            {
                                ConnectDownFirst(currentNode, childNode);
                            }
                            else
                            {
                                var regionIsAbove = MinimumElevationRegionAbove(graph, currentNode, childNode);
                                if (regionIsAbove >= currentNode.LocationPoint.Z)
                                {
                                    ConnectUpFirst(currentNode, childNode);
                                }
                                else
                                {
                                    ConnectDownFirst(currentNode, childNode);
                                }
                            }
                        } 
                        else
                        {
                            throw new Exception($"Unexpected state, parent node {childNode} direction is not accounted for");
                        }
                    }
                    else
                    {
                        throw new Exception($"Unexpected edge direction {childNode}");
                    }

                    // Last-branch pointers are propagated so that RemoveCollisions can find which
                    // vertical branch a node hangs from.
                    if (_nodes[childNode].EdgeDirection == FittingKind.Tee)
                    {
                        _nodes[childNode].LastRightBranch = childNode;
                    }
                    else
                    {
                        _nodes[childNode].LastRightBranch = _nodes[currentNode].LastRightBranch;
                    }

                    if (_nodes[childNode].EdgeDirection == FittingKind.TeeSmall)
                    {
                        _nodes[childNode].LastUpBranch = currentNode;
                        _nodes[childNode].LastDownBranch = _nodes[currentNode].LastDownBranch;
                        _nodes[currentNode].BranchVerticalDirection = FittingKind.TeeSmall;
                    }
                    else if (_nodes[childNode].EdgeDirection == FittingKind.Cross)
                    {
                        _nodes[childNode].LastDownBranch = currentNode;
                        _nodes[childNode].LastUpBranch = _nodes[currentNode].LastUpBranch;
                        _nodes[currentNode].BranchVerticalDirection = FittingKind.Cross;
                    }
                    else
                    {
                        _nodes[childNode].LastUpBranch = _nodes[currentNode].LastUpBranch;
                        _nodes[childNode].LastDownBranch = _nodes[currentNode].LastDownBranch;
                    }

                    // A node becomes a last vertical turn only where a horizontal run turns
                    // vertical.
                    if (!_nodes[currentNode].IsVerticalEdge() && _nodes[childNode].IsVerticalEdge())
                    {
                        _nodes[childNode].LastVerticalTurn = currentNode;
                    }
                    else
                    {
                        _nodes[childNode].LastVerticalTurn = _nodes[currentNode].LastVerticalTurn;
                    }

                    visited.Add(childNode);
                    queue.Push(childNode);
                }
            }
        }

        /// <summary>
        /// Handles nodes with 1 child node in elevation
        /// </summary>
        /// <param name="graph">Element Graph</param>
        /// <param name="currentNode">The current node in the graph</param>
        /// <param name="queue">The traversal queue to append to</param>
        /// <param name="visited">All visited nodes</param>
        private void HandleSingleOutEdgeRegularBranchNode(ElementGraph graph, ISchematicNode currentNode, Stack<ISchematicNode> queue, HashSet<ISchematicNode> visited)
        {
            // OutEdge(currentNode, 0) must exist here, because this handler is called only for a
            // node with exactly one out edge.
            var edge = graph.OutEdge(currentNode, 0);
            var childNode = edge.Target;
            
            if (visited.Contains(childNode))
            {
                return;
            }

            var parentDirection = _nodes[currentNode].EdgeDirection;
            var childDirection = _nodes[childNode].EdgeDirection;
            // A linear node follows the direction already stamped on its child in the first pass,
            // while other nodes use their own incoming direction.
            var parentOutEdgeDirection = (currentNode.NodeType == TreeNodeType.LinearNode) ? childDirection : parentDirection;
            if (childNode.NodeType == TreeNodeType.TeeBranch)
            {
                ConnectRightFirst(currentNode, childNode);
            }
            else if (currentNode.Level.Elevation < childNode.Level.Elevation)
            {
                ConnectUpFirst(currentNode, childNode);
            }
            else if (currentNode.Level.Elevation > childNode.Level.Elevation)
            {
                ConnectDownFirst(currentNode, childNode);
            }
            else if (parentOutEdgeDirection == FittingKind.TeeSmall)
            {
                ConnectUpFirst(currentNode, childNode);
            }
            else if (parentOutEdgeDirection == FittingKind.Cross)
            {
                ConnectDownFirst(currentNode, childNode);
            }
            else if (parentOutEdgeDirection == FittingKind.Tee)
            {
                ConnectRightFirst(currentNode, childNode);
            }
            else if (childNode.LocationPoint.Z.IsAlmostEqual(currentNode.LocationPoint.Z, 1e-05))
            {
                // Maintain the original parent vertical direction
                if (parentDirection == FittingKind.TeeSmall)
                {
                    ConnectUpFirst(currentNode, childNode);
                }
                else if (parentDirection == FittingKind.Cross)
                {
                    ConnectDownFirst(currentNode, childNode);
                }
                else
                {
                    ConnectRightFirst(currentNode, childNode);
                }
            }
            else if (childNode.LocationPoint.Z >= currentNode.LocationPoint.Z)
            {
                ConnectUpFirst(currentNode, childNode);
            }
            else if (childNode.LocationPoint.Z <= currentNode.LocationPoint.Z)
            {
                ConnectDownFirst(currentNode, childNode);
            }
            else
            {
                ConnectRightFirst(currentNode, childNode);
            }

            _nodes[childNode].LastRightBranch = _nodes[currentNode].LastRightBranch;
            _nodes[childNode].LastUpBranch = _nodes[currentNode].LastUpBranch;
            _nodes[childNode].LastDownBranch = _nodes[currentNode].LastDownBranch;

            if (!_nodes[currentNode].IsVerticalEdge() && _nodes[childNode].IsVerticalEdge())
            {
                _nodes[childNode].LastVerticalTurn = currentNode;
            }
            else
            {
                _nodes[childNode].LastVerticalTurn = _nodes[currentNode].LastVerticalTurn;
            }

            visited.Add(childNode);
            queue.Push(childNode);
        }

        #endregion

        #region Third Pass Graph Construction (Optional)

        /// <summary>
        /// Removes schematically twice connected nodes and collapses them into a single entity
        /// </summary>
        /// <param name="graph">The graph with schematic directions defined on nodes</param>
        /// <param name="entryPoint">The graph entry point</param>
        private void PruneRedundantNodes(ElementGraph graph, ISchematicNode entryPoint)
        {
            // Two linear nodes
            foreach (var node in graph.Vertices)
            {
                // Skip nodes without parents
                var parentNode = _nodes[node].Parent;
                if (parentNode == null) { continue; }

                // This reads OutEdges for both counts, so the in-edge check is really a second
                // out-edge check.
                var inEdges = graph.OutEdges(node);
                var outEdges = graph.OutEdges(node);
                if (node.NodeType == TreeNodeType.LinearNode &&
                    parentNode.NodeType == TreeNodeType.LinearNode &&
                    inEdges.Count() == 1 &&
                    outEdges.Count() == 1 &&
                    _nodes[node].EdgeDirection == _nodes[parentNode].EdgeDirection)
                {
                    // The subtree is pulled back one cell against the run direction to close the
                    // gap that this collinear node would leave; the node is only flagged, not
                    // removed from the graph.
                    if (_nodes[node].EdgeDirection == FittingKind.Tee)
                    {
                        ExpandAllChildNodes(graph, node, -1, 0);
                    }
                    else if (_nodes[node].EdgeDirection == FittingKind.TeeSmall)
                    {
                        ExpandAllChildNodes(graph, node, 0, -1);
                    }
                    else if (_nodes[node].EdgeDirection == FittingKind.Cross)
                    {
                        ExpandAllChildNodes(graph, node, 0, 1);
                    }

                    PruneNode(graph, node);
                }
            }
        }

        /// <summary>
        /// Removes a schematically redundant node from the element direction graph.
        /// </summary>
        /// <param name="graph">The graph with schematic directions defined on nodes</param>
        /// <param name="node">The node to remove</param>
        private void PruneNode(ElementGraph graph, ISchematicNode node)
        {
            _nodes[node].IsPruned = true;
        }
        
        /// <summary>
        /// Shifts all child nodes along the Y axis in a uniform direction to create additional local allotted space
        /// between graph regions
        /// </summary>
        /// <param name="graph">The graph with schematic locations computed on nodes</param>
        /// <param name="entryPoint">The starting node location to construct the graph</param>
        private bool RemoveCollisions(ElementGraph graph, ISchematicNode entryPoint)
        {
            bool graphWasModified = false;

            // If any parent nodes use any modified nodes, shift the current line down
            var nodesToShift = new Dictionary<ISchematicNode, int>();
            foreach (var node in graph.Vertices)
            {
                var lastUpBranch = _nodes[node].LastUpBranch;
                var lastDownBranch = _nodes[node].LastDownBranch;
                // When an up branch's origin is at or above a node of the same level, the branch
                // must rise by the gap plus 1. For example, with origin Y=3 and node Y=2, the
                // shift is 2. Down branches are mirrored with negative values.
                if (lastUpBranch != null && _nodes[lastUpBranch].Y >= _nodes[node].Y && GraphExtensions.IsSameLevel(node, lastUpBranch))
                {
                    if (nodesToShift.ContainsKey(lastUpBranch))
                    {
                        // When several nodes demand a shift of the same origin, the largest demand
                        // wins (the most negative for down shifts).
                        nodesToShift[lastUpBranch] = Math.Max(nodesToShift[lastUpBranch], _nodes[lastUpBranch].Y - _nodes[node].Y + 1);
                    }
                    else
                    {
                        nodesToShift[lastUpBranch] = _nodes[lastUpBranch].Y - _nodes[node].Y + 1;
                    }
                }
                else if (lastDownBranch != null && _nodes[lastDownBranch].Y <= _nodes[node].Y && GraphExtensions.IsSameLevel(node, lastDownBranch))
                {
                    if (nodesToShift.ContainsKey(lastDownBranch))
                    {
                        nodesToShift[lastDownBranch] = Math.Min(nodesToShift[lastDownBranch], _nodes[lastDownBranch].Y - _nodes[node].Y - 1);
                    }
                    else
                    {
                        nodesToShift[lastDownBranch] = _nodes[lastDownBranch].Y - _nodes[node].Y - 1;
                    }
                }
            }

            if (nodesToShift.Count > 0)
            {
                graphWasModified = true;
            }

            foreach (var toShift in nodesToShift)
            {
                // Shift all children of the nodes by the vertical difference
                var outEdges = graph.OutEdges(toShift.Key);
                foreach (var edge in outEdges)
                {
                    // Only the children of the origin in the shift's vertical direction are moved,
                    // so the origin's main line stays in place.
                    if ((toShift.Value > 0 && _nodes[edge.Target].EdgeDirection == FittingKind.TeeSmall) ||
                        (toShift.Value < 0 && _nodes[edge.Target].EdgeDirection == FittingKind.Cross))
                    {
                        ExpandAllChildNodes(graph, edge.Target, 0, toShift.Value);
                    }
                }
            }

            return graphWasModified;
        }

        /// <summary>
        /// Finds the range of Y locations for each schematic level
        /// </summary>
        /// <param name="graph">Element Graph</param>
        private IDictionary<ILevel, (int Min, int Max)> DefineElevationLevelSpacing(ElementGraph graph)
        {
            var yDeltaPerLevel = new Dictionary<ILevel, int>();
            var minMaxYPerLevel = new Dictionary<ILevel, (int, int)>();
            var minMaxY = CalculateLevelLocationMinMaxYCoordinates(graph);
            ILevel prevLevel = null;
            foreach (var elevationLevel in minMaxY)
            {
                ILevel level = elevationLevel.Key;
                if (prevLevel == null)
                {
                    yDeltaPerLevel[level] = 0;
                    minMaxYPerLevel[level] = minMaxY[level];
                    prevLevel = level;
                }
                else
                {
                    (int currentLevelMinY, int currentLevelMaxY) = minMaxY[level];
                    // Levels are walked in ascending SortedDictionary order, and each level is
                    // pushed to start one row above the shifted max of the level below. For
                    // example, if the previous shifted max is 5 and the current min is 2, the
                    // shift is 4. A level that is already clear is never moved down.
                    int prevLevelMinY = minMaxY[prevLevel].Max + yDeltaPerLevel[prevLevel];
                    yDeltaPerLevel[level] = Math.Max((prevLevelMinY - currentLevelMinY) +  1, 0);
                    minMaxYPerLevel[level] = (currentLevelMinY + yDeltaPerLevel[level], currentLevelMaxY + yDeltaPerLevel[level]);
                    prevLevel = level;
                }
            }
            
            // Offset graph Y by the necessary amount
            foreach (var node in graph.Vertices)
            {
                // Every node's level must be a key here, which holds because the same vertex set
                // built minMaxY.
                _nodes[node].Y += yDeltaPerLevel[node.Level];
            }

            return minMaxYPerLevel;
        }
        
        /// <summary>
        /// Gets a dictionary of the min and Y locations for each elevation level
        /// </summary>
        /// <param name="graph">The schematic graph with constructed vertex coordinates</param>
        private SortedDictionary<ILevel, (int Min, int Max)> CalculateLevelLocationMinMaxYCoordinates(ElementGraph graph)
        {
            SortedDictionary<ILevel, (int Min, int Max)> minMaxY = new SortedDictionary<ILevel, (int, int)>();
            foreach (var node in graph.Vertices)
            {
                if (!minMaxY.ContainsKey(node.Level))
                {
                    minMaxY[node.Level] = (_nodes[node].Y, _nodes[node].Y);
                }
                else
                {
                    (int minY, int maxY) = minMaxY[node.Level];
                    // The else-if works because min and max start equal; a single value can't be
                    // both a new min and a new max.
                    if (_nodes[node].Y < minY)
                    {
                        minY = _nodes[node].Y;
                    }
                    else if (_nodes[node].Y > maxY)
                    {
                        maxY = _nodes[node].Y;
                    }
                    minMaxY[node.Level] = (minY, maxY);
                }
            }

            return minMaxY;
        }

        /// <summary>
        /// Extends network orthogonally to make a schematic easier to read
        /// </summary>
        /// <param name="graph">The graph with schematic level coordinates defined on nodes</param>
        /// <param name="entryPoint">The graph entry point</param>
        /// <param name="shouldSlidePerpendicular">Whether to perpendicularly slide lines with two end charges connected to their faces</param>
        /// <returns>Whether any more changes to the graph are possible</returns>
        private bool StretchChildren(ElementGraph graph, ISchematicNode entryPoint, bool shouldSlidePerpendicular)
        {
            var expandedChildren = new Dictionary<int, Dictionary<int, ISchematicNode>>();
            var treeWalked = new HashSet<ISchematicNode>();
            // Each call starts with an empty occupancy map and walk set, and returns after the
            // first stretch, so the caller's loop retries until the layout is stable.
            return StretchChildren(graph, entryPoint, expandedChildren, treeWalked, shouldSlidePerpendicular);
        }

        /// <summary>
        /// Stretches a tee branch's child to the right to uncover the input
        /// </summary>
        /// <param name="graph">The graph with schematic locations computed on nodes</param>
        /// <param name="entryPoint">The branch node</param>
        /// <param name="expandedChildren">The set of nodes whose children have been expanded  </param>
        /// <param name="treeWalked">The set of nodes that have been previously traversed by the tree walk</param>
        /// <param name="shouldSlidePerpendicular">Whether to perpendicularly slide lines with two end charges connected to their faces</param>
        /// <returns>Whether any more changes to the graph are possible</returns>
        private bool StretchChildren(ElementGraph graph, ISchematicNode entryPoint, Dictionary<int, Dictionary<int, ISchematicNode>> expandedChildren, HashSet<ISchematicNode> treeWalked, bool shouldSlidePerpendicular)
        {
            var graphWasModified = false;
            var parentNode = _nodes[entryPoint].Parent;
            // A rootless node is treated as if coming from X-1 on the same row.
            var occupiedNode = GetFirstCollisionPoint(expandedChildren, parentNode, entryPoint);

            // If the line collides with an occupied location, then stretch!
            if (occupiedNode != null)
            {
                // At most one stretch happens per call, because the map is stale once nodes have
                // moved.
                OffsetLine(graph, expandedChildren, parentNode, entryPoint, occupiedNode);
                return true;
            }

            // Draw a shadow line to indicate an intersection point
            PreSlideLine(expandedChildren, parentNode, entryPoint);

            // Check if any orthogonal childNode points exist
            var childrenToTraverse = new List<ISchematicNode>();
            var children = graph.OutEdges(entryPoint);
            ISchematicNode upBranchOption = null;
            ISchematicNode downBranchOption = null;
            ISchematicNode rightBranch = null;
            foreach (var childEdge in children)
            {
                if (_nodes[childEdge.Target].EdgeDirection == FittingKind.TeeSmall)
                {
                    upBranchOption = childEdge.Target;
                }

                if (_nodes[childEdge.Target].EdgeDirection == FittingKind.Cross)
                {
                    downBranchOption = childEdge.Target;
                }

                if (_nodes[childEdge.Target].EdgeDirection == FittingKind.Tee)
                {
                    rightBranch = childEdge.Target;
                }
            }

            if (children.Count() == 1)
            {
                childrenToTraverse.Add(children.ElementAt(0).Target);
            }
            else if (children.Count() == 2)
            {
                if (rightBranch != null)
                {
                    // In a two-child node with a right branch, the other child is either up or
                    // down.
                    ISchematicNode nonRightChildNode = upBranchOption != null ? upBranchOption : downBranchOption;
                    if (shouldSlidePerpendicular)
                    {
                        childrenToTraverse.Add(rightBranch);
                        childrenToTraverse.Add(nonRightChildNode);
                    }
                    else
                    {
                        childrenToTraverse.Add(nonRightChildNode);
                        childrenToTraverse.Add(rightBranch);
                    }
                }
                else
                {
                    // This assumes both up and down children exist; FindBinLevel on null would
                    // throw.
                    var upBranchLevel = FindBinLevel(graph, upBranchOption);
                    var downBranchLevel = FindBinLevel(graph, downBranchOption);
                    // When both vertical branches lead to lower levels, the down branch is walked
                    // first.
                    if (upBranchLevel.Elevation < entryPoint.Level.Elevation && downBranchLevel.Elevation < entryPoint.Level.Elevation)
                    {
                        childrenToTraverse.Add(downBranchOption);
                        childrenToTraverse.Add(upBranchOption);
                    }
                    else
                    {
                        childrenToTraverse.Add(upBranchOption);
                        childrenToTraverse.Add(downBranchOption);
                    }
                }
            }
            else if (children.Count() == 3)
            {
                childrenToTraverse.Add(upBranchOption);
                childrenToTraverse.Add(downBranchOption);
                childrenToTraverse.Add(rightBranch);
            }

            foreach (var child in childrenToTraverse)
            {
                if (!treeWalked.Contains(child))
                {
                    treeWalked.Add(child);
                    if (StretchChildren(graph, child, expandedChildren, treeWalked, shouldSlidePerpendicular))
                    {
                        return true;
                    }
                }
            }

            return graphWasModified;
        }

        /// <summary>
        /// Returns the first previously defined schematic node that the line from the parent to the node collides with
        /// </summary>
        /// <param name="schematicMap">The map of schematic locations to nodes</param>
        /// <param name="parent">The node that the source node connects from</param>
        /// <param name="node">The node whose line is checked</param>
        private ISchematicNode GetFirstCollisionPoint(Dictionary<int, Dictionary<int, ISchematicNode>> schematicMap, ISchematicNode parent, ISchematicNode node, int len = 0)
        {
            int parentX = parent != null ? _nodes[parent].X : -1;
            int parentY = parent != null ? _nodes[parent].Y : 0;
            int childX = _nodes[node].X;
            int childY = _nodes[node].Y;
            // Len shifts the whole segment right, which lets OffsetLine probe how far it must move
            // to run clear.
            childX += len;
            parentX += len;
            if (parentX == childX)
            {
                int direction = childY > parentY ? 1 : -1;
                // The walk covers every cell from just past the parent through the child
                // inclusive. Cells owned by the subtree of this node's last vertical turn are
                // ignored, so a line never collides with its own run.
                for (int i = parentY + direction; i != childY + direction; i += direction)
                {
                    if (schematicMap.ContainsKey(parentX))
                    {
                        if (schematicMap[parentX].ContainsKey(i))
                        {
                            if (!IsNodeChildOf(_nodes[node].LastVerticalTurn, schematicMap[parentX][i]))
                            {
                                // If the node isn't a child node of the last vertical turn
                                return schematicMap[parentX][i];
                            }
                        }
                    }
                }
            }
            // Check for inverse X relationship
            else if (parentY == childY)
            {
                int direction = childX > parentX ? 1 : -1;
                for (int i = parentX + direction; i != childX + direction; i += direction)
                {
                    if (schematicMap.ContainsKey(i))
                    {
                        if (schematicMap[i].ContainsKey(parentY))
                        {
                            if (!IsNodeChildOf(_nodes[node].LastVerticalTurn, schematicMap[i][parentY]))
                            {
                                // If the node isn't a child node of the last vertical turn
                                return schematicMap[i][parentY];
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Checks if a node (the search query) has a specific parent node in its tree
        /// </summary>
        /// <param name="potentialParent">The potential parent node</param>
        /// <param name="childNode">The node to traverse up from that may be a child of the parent</param>
        /// <returns>Whether the child is a child of the potential parent</returns>
        private bool IsNodeChildOf(ISchematicNode potentialParent, ISchematicNode childNode)
        {
            while (childNode != null)
            {
                if (childNode == potentialParent)
                {
                    return true;
                }

                childNode = _nodes[childNode].Parent;
            }

            return false;
        }

        /// <summary>
        /// Updates all node locations & metadata to account for a slide
        /// </summary>
        /// <param name="graph">The graph with the schematic locations computed on nodes</param>
        /// <param name="schematicMap">The schematic map of coordinates to nodes</param>
        /// <param name="parent">The parent node that the child node is going to be sliding down from</param>
        /// <param name="child">The child node that will be sliding down</param>
        /// <param name="occupiedNode">The node that is occupying a position in the schematic map and coordinate that the child node sliding down conflicts with</param>
        private void OffsetLine(ElementGraph graph, Dictionary<int, Dictionary<int, ISchematicNode>> schematicMap, ISchematicNode parent, ISchematicNode child, ISchematicNode occupiedNode)
        {
            int offsetDyDiff = 0;
            // The needed shift is the smallest rightward offset with no collision.
            while (GetFirstCollisionPoint(schematicMap, parent, child, offsetDyDiff) != null)
            {
                offsetDyDiff++;
            }

            // The walk climbs through the vertical turns until the next turn would contain the
            // occupied node, so the shift moves the largest subtree that doesn't include what was
            // hit.
            ISchematicNode traversalNode = _nodes[child].LastVerticalTurn;
            while (_nodes[traversalNode].LastVerticalTurn != null && _nodes[traversalNode].LastVerticalTurn != traversalNode && !IsNodeChildOf(_nodes[traversalNode].LastVerticalTurn, occupiedNode))
            {
                traversalNode = _nodes[traversalNode].LastVerticalTurn;
            }
            ExpandAllChildNodes(graph, traversalNode, offsetDyDiff, 0);
        }
        
        /// <summary>
        /// Helper methods that will expand a given node's line in the ordered direction
        /// </summary>
        /// <param name="node">The node whose line to shift and expand in a specific direction</param>
        /// <param name="dx">The change in X to expand the node's children +- per line</param>
        /// <param name="dy">The change in Y to expand the node's children +- per line</param>
        private void ExpandAllChildNodes(ElementGraph graph, ISchematicNode node, int dx, int dy = 0)
        {
            if (node == null) { return; }
            
            var queue = new Queue<ISchematicNode>();
            var visited = new HashSet<ISchematicNode>();
            queue.Enqueue(node);
            visited.Add(node);
            
            ISchematicNode traversalNode;
            while (queue.Count > 0)
            {
                traversalNode = queue.Dequeue();

                // Do not expand loop nodes or their children unless shifting vertically
                if (traversalNode.NodeType == TreeNodeType.LoopBranch && dy == 0)
                {
                    continue;
                }
                _nodes[traversalNode].X += dx;
                _nodes[traversalNode].Y += dy;

                foreach (var edge in graph.OutEdges(traversalNode))
                {
                    if (!visited.Contains(edge.Target))
                    {
                        queue.Enqueue(edge.Target);
                        visited.Add(edge.Target);
                    }
                }
            }
        }

        /// <summary>
        /// Draws a shadow line from two nodes that were computed in schematic space that tells us where they intersect
        /// </summary>
        /// <param name="schematicMap">The map of schematic locations to nodes</param>
        /// <param name="parent">The node that the source node connects from</param>
        /// <param name="node">The node to draw the shadow line for</param>
        private void PreSlideLine(Dictionary<int, Dictionary<int, ISchematicNode>> schematicMap, ISchematicNode parent, ISchematicNode node)
        {
            int parentX = parent != null ? _nodes[parent].X : _nodes[node].X - 1;
            int parentY = parent != null ? _nodes[parent].Y : _nodes[node].Y;
            int childX = _nodes[node].X;
            int childY = _nodes[node].Y;
            if (parentX == childX)
            {
                int direction = childY > parentY ? 1 : -1;
                for (int i = parentY + direction; i != childY + direction; i += direction)
                {
                    if (!schematicMap.ContainsKey(parentX))
                    {
                        schematicMap[parentX] = new Dictionary<int, ISchematicNode>();
                    }
                    // Later segments overwrite earlier owners of a cell.
                    schematicMap[parentX][i] = node;
                }
            }
            // Check for inverse X relationship
            else if (parentY == childY)
            {
                int direction = childX > parentX ? 1 : -1;
                for (int i = parentX + direction; i != childX + direction; i += direction)
                {
                    if (!schematicMap.ContainsKey(i))
                    {
                        schematicMap[i] = new Dictionary<int, ISchematicNode>();
                    }
                    schematicMap[i][parentY] = node;
                }
            }
        }
        #endregion

        #region Vertex Definition & Modification

        /// <summary>
        /// Connects a child to the first free side of a node, trying right, then up, then down
        /// </summary>
        private void ConnectRightFirst(ISchematicNode node, ISchematicNode child)
        {
            // Each ConnectX returns without change if the child already has a parent, so the first
            // placement of a node is kept.
            if (!_nodes[node].HasRightChild && _nodes[node].EdgeDirection != FittingKind.ElbowSmall)
            {
                ConnectNodes(node, child);
                return;
            }

            // Up is refused after a downward run, and down after an upward one, so a line never
            // doubles back.
            if (!_nodes[node].HasUpChild && _nodes[node].EdgeDirection != FittingKind.Cross)
            {
                UpVertex(node, child);
                return;
            }

            if (!_nodes[node].HasDownChild && _nodes[node].EdgeDirection != FittingKind.TeeSmall)
            {
                DownVertex(node, child);
                return;
            }

            throw new Exception($"No free side left to connect node {node}");
        }

        /// <summary>
        /// Connects a child to the first free side of a node, trying down, then right, then up
        /// </summary>
        private void ConnectDownFirst(ISchematicNode node, ISchematicNode child)
        {
            if (!_nodes[node].HasDownChild && _nodes[node].EdgeDirection != FittingKind.TeeSmall)
            {
                DownVertex(node, child);
                return;
            }

            if (!_nodes[node].HasRightChild)
            {
                ConnectNodes(node, child);
                return;
            }

            if (!_nodes[node].HasUpChild && _nodes[node].EdgeDirection != FittingKind.Cross)
            {
                UpVertex(node, child);
                return;
            }

            throw new Exception($"No free side left to connect node {node}");
        }

        /// <summary>
        /// Connects a child to the first free side of a node, trying up, then right, then down
        /// </summary>
        private void ConnectUpFirst(ISchematicNode node, ISchematicNode child)
        {
            if (!_nodes[node].HasUpChild && _nodes[node].EdgeDirection != FittingKind.Cross)
            {
                UpVertex(node, child);
                return;
            }

            if (!_nodes[node].HasRightChild)
            {
                ConnectNodes(node, child);
                return;
            }

            if (!_nodes[node].HasDownChild && _nodes[node].EdgeDirection != FittingKind.TeeSmall)
            {
                DownVertex(node, child);
                return;
            }

            throw new Exception($"No free side left to connect node {node}");
        }

        private void UpVertex(ISchematicNode node, ISchematicNode child, int len = 1)
        {
            // The first placement wins; later calls for the same child are ignored.
            if (_nodes[child].Parent != null) { return; }
            if (_nodes[node].EdgeDirection == FittingKind.Cross)
            {
                throw new Exception(Strings.ExceptionForElbowBeingConnectedUpFromPreviousSouth);
            }
            
            var currentX = _nodes[node].X;
            var currentY = _nodes[node].Y;
            _nodes[child].Parent = node;
            _nodes[child].EdgeDirection = FittingKind.TeeSmall;
            _nodes[child].X = currentX;
            _nodes[child].Y = currentY + len;
            _nodes[node].HasUpChild = true;
        }
        
        private void DownVertex(ISchematicNode node, ISchematicNode child, int len = 1)
        {
            if (_nodes[child].Parent != null) { return; }
            if (_nodes[node].EdgeDirection == FittingKind.TeeSmall)
            {
                throw new Exception(Strings.ExceptionForElbowBeingConnectedDownFromPreviousUp);
            }
            
            var currentX = _nodes[node].X;
            var currentY = _nodes[node].Y;
            _nodes[child].Parent = node;
            _nodes[child].EdgeDirection = FittingKind.Cross;
            _nodes[child].X = currentX;
            _nodes[child].Y = currentY - len;
            _nodes[node].HasDownChild = true;
        }
        
        private void ConnectNodes(ISchematicNode node, ISchematicNode child)
        {
            if (_nodes[child].Parent != null) { return; }

            var currentX = _nodes[node].X;
            var currentY = _nodes[node].Y;
            _nodes[child].Parent = node;
            _nodes[child].EdgeDirection = FittingKind.Tee;
            _nodes[child].X = currentX + 1;
            _nodes[child].Y = currentY;
            _nodes[node].HasRightChild = true;
        }
        
        #endregion
        #region Network Analysis Methods
        
        /// <summary>
        /// Finds the minimum elevation region above a node in the network
        /// </summary>
        /// <param name="graph">The element graph</param>
        /// <param name="node">The node whose location to fix a down loop node displaced beyond its Z</param>
        /// <param name="loopNode">The node that has been deemed erroneously placed in Z</param>
        private double MinimumElevationRegionAbove(ElementGraph graph, ISchematicNode node, ISchematicNode loopNode)
        {
            var queue = new Stack<ISchematicNode>();
            var visited = new HashSet<ISchematicNode>();
            queue.Push(loopNode);
            visited.Add(loopNode);
            
            while (queue.Count > 0)
            {
                ISchematicNode currentNode = queue.Pop();
                // The DFS returns the Z of the first node found more than 0.01 away from the
                // node's Z, or the node's own Z when none is.
                if (Math.Abs(currentNode.LocationPoint.Z - node.LocationPoint.Z) > 0.01)
                {
                    return currentNode.LocationPoint.Z;
                }
                foreach (var edge in graph.OutEdges(currentNode))
                {
                    if (!visited.Contains(edge.Target))
                    {
                        visited.Add(edge.Target);
                        queue.Push(edge.Target);
                    }
                }
            }
            return node.LocationPoint.Z;
        }

        #endregion

        #region Helper Utilities

        /// <summary>
        /// Performs a depth first search and returns the first level found from start that differs from its own
        /// </summary>
        /// <param name="graph">Element connectivity graph</param>
        /// <param name="start">The start node that we're querying a level for</param>
        private ILevel FindBinLevel(ElementGraph graph, ISchematicNode start)
        {
            var queue = new Stack<ISchematicNode>();
            var visited = new HashSet<ISchematicNode>();
            queue.Push(start);
            visited.Add(start);
            while (queue.Count > 0)
            {
                ISchematicNode currentNode = queue.Pop();
                foreach (var edge in graph.OutEdges(currentNode))
                {
                    if (!visited.Contains(edge.Target))
                    {
                        // This returns the level of the first reachable node whose level differs
                        // from the start, in DFS order, not the nearest such node.
                        if (edge.Target.Level != start.Level)
                        {
                            return edge.Target.Level;
                        }

                        queue.Push(edge.Target);
                        visited.Add(edge.Target);
                    }
                }
            }
            return start.Level;
        }

        #endregion

        #region Conversion Into 2D View Space

        /// <summary>
        /// Converts mapping of node locations on the x-axis to y-axis to discrete array
        /// </summary>
        private Dictionary<ISchematicNode, Point> ConvertSchematicGraph()
        {
            Dictionary<ISchematicNode, Point> nodeLocations = new Dictionary<ISchematicNode, Point>();
            foreach (var node in _nodes.Keys)
            {
                // Grid Y is negated because the schematic grows upward while screen Y grows
                // downward. For example, cell (2,3) maps to (128,-162).
                nodeLocations[node] = new Point(_nodes[node].X * GridSizeX, _nodes[node].Y * -GridSizeY);
            }

            return nodeLocations;
        }
        
        /// <summary>
        /// Converts mapping of levels to their mapping of min and max Z values to the schematic Y axis
        /// </summary>
        private Dictionary<ILevel, double> ConvertElevationGraph(IDictionary<ILevel, (int Min, int Max)> levelRanges)
        {
            Dictionary<ILevel, double> elevationToYOffset = new Dictionary<ILevel, double>();
            foreach (var elevationLevel in levelRanges)
            {
                // Each level's offset sits half a row below its lowest row. For example, a min of
                // 4 gives (4-0.5)*-54 = -189.
                elevationToYOffset[elevationLevel.Key] = (elevationLevel.Value.Min - 0.5) * -GridSizeY;
            }
            return elevationToYOffset;
        }

        #endregion
    }
}
