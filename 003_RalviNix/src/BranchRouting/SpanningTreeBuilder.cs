/*
 * Builds a new graph from the part of a routing graph reachable from one source node. At each
 * visited node it may pick one branch edge and re-point it so it starts at the current root
 * instead of that node. Execute starts a depth-first walk with an edge from NewRoot to the source.
 * Each TraversalFrame holds the current root, the node to expand and a flag that lets a node with
 * a single out-edge still pick a branch. NewRoot is set inside Execute and read afterwards.
 */
using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Models.Schematic.Actions;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using ea;
using ExportProperties;
using QuikGraph;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace BranchRouting
{
    internal class SpanningTreeBuilder : IGraphActions
    {

        /// <summary>
        /// Set by each Execute call; it is the first root and the start of the seed edge.
        /// </summary>
        private ISchematicNode newRoot;
        public ISchematicNode NewRoot
        {
            get => newRoot;
            private set => newRoot = value;
        }


        private readonly ISchematicNode _sourceNode;

        public SpanningTreeBuilder(ISchematicNode sourceNode)
        {
            _sourceNode = sourceNode;
        }

        public AdjacencyGraph<ISchematicNode, ISchematicEdge> Execute(AdjacencyGraph<ISchematicNode, ISchematicEdge> visitingGraph )
        {
            var sourceGraph = new AdjacencyGraph<ISchematicNode, ISchematicEdge>();

            // The source goes through an `as` cast, so a source that is not a SchematicElementNode
            // reaches A as null.
            this.NewRoot = ElementNodeAdapter.A(_sourceNode as SchematicElementNode);

            SchematicEdge edge = new SchematicEdge(NewRoot, _sourceNode, string.Empty);

            sourceGraph.AddVerticesAndEdge(edge);

            var visited = new HashSet<TraversalFrame>();

            // True when any out-edge of the source reaches a target with a known
            // TransitionDirection, which lets the source pick a branch even with only one
            // out-edge.
            var firstNodeHasLevelTransitions = visitingGraph.OutEdges(_sourceNode)
                   .Any(x => x.Target.TransitionDirection != LevelEdgeDirection.Unknown);

            TraversalFrame sourceElementNodeEdge = new TraversalFrame(this.NewRoot, _sourceNode, firstNodeHasLevelTransitions);

            Stack<TraversalFrame> stack = new Stack<TraversalFrame>( );

            stack.Push(sourceElementNodeEdge);

            while (stack.Count > 0)
            {
                TraversalFrame edgee = stack.Pop();

                // Frames compare by root, node and flag, so a node is expanded once per distinct
                // root and flag pair rather than once overall; repeated pairs are skipped, which
                // also ends cycles.
                if (visited.Contains(edgee)) continue;

                visited.Add(edgee);

                int outDegree = visitingGraph.OutDegree(edgee.Node);

                if (outDegree == 0) continue;

                // Picks at most one edge to re-point. It must not leave a level transition unless
                // both ends share a direction, and needs more than one out-edge unless the frame's
                // flag is set. Neither the node nor the root may be a TeeBranch, the target must
                // contain a riser, and it must be off the main route unless it is a level
                // transition. Ties go to off-route targets, then to targets matching the node's
                // known direction, then to the lowest NodeIndex. The result is null when no edge
                // qualifies.
                ISchematicEdge neighborTee = visitingGraph.OutEdges(edgee.Node)
                    .Where(e => !e.Source.IsLevelTransition || (e.Source.TransitionDirection == (e.Target.TransitionDirection)))
                    .Where(e => outDegree > 1 || edgee.PruneLeaf)
                    .Where(e => edgee.Node.NodeType != TreeNodeType.TeeBranch &&
                             edgee.Root.NodeType != TreeNodeType.TeeBranch)
                    .Where(e => e.Target.ContainsRiser)
                    .Where(e => !e.Target.IsOnMainRoute || e.Target.IsLevelTransition)
                    .OrderBy(e => e.Target.IsOnMainRoute)
                    .ThenByDescending(e => e.Target.TransitionDirection == edgee.Node.TransitionDirection && edgee.Node.TransitionDirection != LevelEdgeDirection.Unknown)
                    .ThenBy(e => e.Target.NodeIndex)
                    .FirstOrDefault();

                foreach (ISchematicEdge neighborEdge in visitingGraph.OutEdges(edgee.Node))
                {
                    if (neighborEdge == neighborTee)
                    {
                        // With root R at node N and chosen edge N→T, the output gains R→T with the
                        // same tag, and the walk goes on with frame (R, T, true), so R stays the
                        // root along this branch.
                        var clonedNeighbor = new SchematicEdge(edgee.Root, neighborTee.Target, neighborTee.Tag);

                        sourceGraph.AddVerticesAndEdge(clonedNeighbor);

                        stack.Push( new TraversalFrame(edgee.Root, clonedNeighbor.Target, true) );
                    }
                    else
                    {
                        // Other edges keep their own source, and the current node becomes the root
                        // for that subtree, with the flag off.
                        sourceGraph.AddVerticesAndEdge(neighborEdge);
                        stack.Push(new TraversalFrame(neighborEdge.Source, neighborEdge.Target, false));
                    }
                }
            }

            return sourceGraph;
        }

        /// <summary>
        /// Walk state with value equality over root, node and flag, used as the key of the visited
        /// set; changing a property after the frame is stored changes its hash.
        /// </summary>
        private class TraversalFrame : IEquatable<TraversalFrame>
        {
            private ISchematicNode _root;
            private ISchematicNode _node;
            private bool _pruneLeaf;

            public TraversalFrame(ISchematicNode root, ISchematicNode node, bool pruneLeaf)
            {
                _root = root;
                _node = node;
                _pruneLeaf = pruneLeaf;
            }

            protected virtual Type EqualityContract => typeof(TraversalFrame);

            public ISchematicNode Root { get => _root; set => _root = value; }
            public ISchematicNode Node { get => _node; set => _node = value; }
            public bool PruneLeaf { get => _pruneLeaf; set => _pruneLeaf = value; }

            public override string ToString()
            {
                StringBuilder stringBuilder = new();

                stringBuilder.Append(CoordinateFormat.dT());
                stringBuilder.Append(CoordinateFormat.dO());

                if (AppendMembers(stringBuilder))
                {
                    stringBuilder.Append(' ');
                }

                stringBuilder.Append('}');

                return stringBuilder.ToString();
            }

            protected virtual bool AppendMembers(StringBuilder builder)
            {
                // Throws InsufficientExecutionStackException when little stack is left, before the
                // nodes are turned into text.
                RuntimeHelpers.EnsureSufficientExecutionStack();

                builder.Append(CoordinateFormat.EP());
                builder.Append((object)Root);

                builder.Append(CoordinateFormat.Eb());
                builder.Append((object)Node);

                builder.Append(CoordinateFormat.ER());
                builder.Append(PruneLeaf.ToString());
                return true;
            }

            public static bool operator !=(TraversalFrame left, TraversalFrame right) => !(left == right);

            /// <summary>
            /// Two null frames are equal; a null left side with a non-null right side is not.
            /// </summary>
            public static bool operator ==(TraversalFrame left, TraversalFrame right)
            {
                return (object)left == right || (left is not null && left.Equals(right));
            }

            public override int GetHashCode()
            {
                // Folds the contract type, root, node and flag into one hash with the same
                // multiplier, matching the fields Equals compares.
                return (((EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295 + EqualityComparer<ISchematicNode>.Default.GetHashCode(_root)) * -1521134295 + EqualityComparer<ISchematicNode>.Default.GetHashCode(_node)) * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(_pruneLeaf));
            }

            public override bool Equals(object obj)
            {
                return Equals(obj as TraversalFrame);
            }

            public virtual bool Equals(TraversalFrame other)
            {
                // Frames whose EqualityContract differs, such as a derived type, are never equal
                // even with the same fields.
                return (object)this == other || ((object)other != null && EqualityContract == other.EqualityContract && EqualityComparer<ISchematicNode>.Default.Equals(_root, other._root) && EqualityComparer<ISchematicNode>.Default.Equals(_node, other._node) && EqualityComparer<bool>.Default.Equals(_pruneLeaf, other._pruneLeaf));
            }

            public virtual TraversalFrame Clone()
            {
                // The new frame holds the same root and node references and the same flag.
                return new TraversalFrame(this);
            }

            protected TraversalFrame(TraversalFrame original)
            {
                _root = original._root;
                _node = original._node;
                _pruneLeaf = original._pruneLeaf;
            }
            
            public void Deconstruct(out ISchematicNode root, out ISchematicNode node, out bool pruneLeaf)
            {
                root = Root;
                node = Node;
                pruneLeaf = PruneLeaf;
            }
        }
    }
}
