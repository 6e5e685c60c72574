/*
 * Builds one layered graph for a level by appending laid-out components, and keeps a depth rank
 * for each node reached from the root. AddComponent runs each component's graph through
 * RouteBuilder, SpanningTreeBuilder and EdgeOrderer and finds a deepest node of the result. It
 * then links the component's new root under an earlier component's deepest node, or makes it the
 * root, copies its nodes and edges in, and re-ranks by depth-first search from the attach point.
 * ShiftNode pushes a node down to a target rank by inserting nodes above it and then re-ranks.
 * RankDictionary is shared by AddComponent, ShiftNode and Rank, and equality goes by Level.Id
 * alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalviNix.SchematicTools.Models.Schematic.Actions;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using ExportProperties;
using QuikGraph;
using QuikGraph.Algorithms.Search;

namespace BranchRouting
{
    internal class SchematicLevel : ISchematicLevel, IEquatable<ISchematicLevel>
    {
        /// <summary>
        /// Set by the first AddComponent call and given rank 0.
        /// </summary>
        private ISchematicNode _root;
        private readonly ILevel _level;
        /// <summary>
        /// Depth from the root for each node reached so far, filled by DepthFirstEdgeTraverse
        /// through tree edges.
        /// </summary>
        private readonly Dictionary<ISchematicNode, int> RankDictionary;

        /// <summary>
        /// Layouts added so far, in insertion order; AddComponent scans them to choose an attach
        /// point.
        /// </summary>
        private readonly IList<ComponentLayout> _levelComponents;
        /// <summary>
        ///  Switches between taking the first (true) or the last (false) deepest node when searching the last node of a component
        /// </summary>
        private bool alternater;

        public AdjacencyGraph<ISchematicNode, ISchematicEdge> InternalGraph => _internalGraph;

        public ISchematicNode Root
        {
            get => _root;
            private set => _root = value;
        }

        public ILevel Level => _level;

        private readonly AdjacencyGraph<ISchematicNode, ISchematicEdge> _internalGraph = new AdjacencyGraph<ISchematicNode, ISchematicEdge>();

        public SchematicLevel(ILevel level)
        {
            _level = level;
            RankDictionary = new Dictionary<ISchematicNode, int>();
            _levelComponents = new List<ComponentLayout>();
        }

        /// <summary>
        /// The start node must already have a rank, or Rank throws on the first tree edge; existing
        /// ranks below it are overwritten, so this refreshes the subtree after a change.
        /// </summary>
        private void SearchEdges(ISchematicNode root)
        {
            var search = new DepthFirstSearchAlgorithm<ISchematicNode, ISchematicEdge>(InternalGraph);
            search.TreeEdge += DepthFirstEdgeTraverse;
            search.Compute(root);
        }
        
        /// <summary>
        /// Example: node at rank 2 with target 5 gives pushDownBy 2. The source gets a new node X,
        /// X takes over all the source's out-edges, and two more nodes go between the source and X.
        /// X ends at rank 4 and node at rank 5.
        /// </summary>
        public void ShiftNode(ISchematicNode node, int targetRank)
        {
            //find target node
            var targetNode = node;

            var actualRank = RankDictionary[targetNode];
            // Nodes are only pushed down, never raised.
            if (actualRank >= targetRank)
            {
                return;
            }

            // First throws when no edge ends at node, as for the root.
            var sourceEdge = InternalGraph.Edges.First(x => x.Target.Equals(targetNode));
            var sourceNode = sourceEdge.Source;

            // Copied to a list because these edges are removed from the graph on the next steps.
            var children = InternalGraph.OutEdges(sourceNode).ToList();

            var frameworkRoot = sourceNode as SchematicElementNode;
            var frameworkRootClone = ElementNodeAdapter.A(frameworkRoot);

            var newSourceEdge = new SchematicEdge(sourceNode, frameworkRootClone, sourceEdge.Tag) {IsMainEdge = sourceEdge.IsMainEdge};
            _internalGraph.AddVerticesAndEdge(newSourceEdge);
            
            // Removed before re-adding, so the source's only out-edge is the one to
            // frameworkRootClone.
            children.ForEach(x => InternalGraph.RemoveEdge(x));
            children.ForEach(x => InternalGraph.AddEdge(new SchematicEdge(frameworkRootClone, x.Target, x.Tag) {IsMainEdge = x.IsMainEdge}));

            MovePathNodesByOne(InternalGraph, newSourceEdge, targetRank - actualRank - 1);

            // The source's rank is unchanged, so searching from it gives every moved node its new
            // depth.
            SearchEdges(sourceNode);
        }

        /// <summary>
        /// Replaces sourceEdge with a chain of pushDownBy new nodes between its endpoints, each
        /// edge copying Tag and IsMainEdge; zero or negative leaves the graph as it is.
        /// </summary>
        private void MovePathNodesByOne(AdjacencyGraph<ISchematicNode, ISchematicEdge> InternalGraph, ISchematicEdge sourceEdge, int pushDownBy)
        {
            if (pushDownBy <= 0)
                return;
            InternalGraph.RemoveEdge(sourceEdge);
            var lastAddedNode = sourceEdge.Source;

            for (int i = 0; i < pushDownBy; i++)
            {
                var clone = ElementNodeAdapter.A(lastAddedNode as SchematicElementNode);
                var edge = new SchematicEdge(lastAddedNode, clone, sourceEdge.Tag) { IsMainEdge = sourceEdge.IsMainEdge };
                InternalGraph.AddVerticesAndEdge(edge);
                lastAddedNode = clone;
            }

            // Linking the last inserted node to the old target raises the target's depth by
            // pushDownBy.
            var newRootEdge = new SchematicEdge(lastAddedNode, sourceEdge.Target, sourceEdge.Tag) { IsMainEdge = sourceEdge.IsMainEdge };
            InternalGraph.AddVerticesAndEdge(newRootEdge);
        }

        /// <summary>
        /// Adds component to the level graph, assume that components are added in increasing order
        /// </summary>
        /// <param name="component"></param>
        public void AddComponent(ILevelComponent component)
        {
            var levelComponent = AddLevelComponent(component);
            ISchematicNode parentNode = null;

            // The first component becomes the root at rank 0 and is linked to nothing.
            if (Root == null)
            {
                Root = levelComponent.Root;
                parentNode = levelComponent.Root;
                RankDictionary.Add(Root, 0);
            }
            else
            {
                // Takes the earlier component with the highest LastNode index that is still below
                // the new root's index and whose Parent index is lower; a missing parent counts as
                // -1. Example: last-node indices 4, 9 and 12 with new root index 10 pick 9 if its
                // parent check passes.
                var compositionWithMaxLastNode = _levelComponents
                    .OrderByDescending(x => x.LastNode.NodeIndex)
                    .Where(x => x.LastNode.NodeIndex < component.Root.NodeIndex)
                    .Where(x => (x.Parent?.NodeIndex ?? -1) < (component?.Parent?.NodeIndex ?? -1))
                    .FirstOrDefault();

                // Falls back to Root when no earlier component matches.
                parentNode = compositionWithMaxLastNode?.LastNode ?? Root;

                SchematicEdge _edge = new SchematicEdge(parentNode, levelComponent.Root, string.Empty);
                InternalGraph.AddVerticesAndEdge(_edge);
            }

            // Vertices go in before edges so every edge finds both endpoints in the graph.
            foreach (var node in levelComponent.Graph.Vertices)
            {
                InternalGraph.AddVertex(node);
            }

            foreach (var edge in levelComponent.Graph.Edges)
            {
                InternalGraph.AddEdge(edge);
            }

            _levelComponents.Add(levelComponent);

            // parentNode already has a rank, so the search ranks the new component through the
            // joining edge.
            SearchEdges(parentNode);
        }

        /// <summary>
        /// Method returns rank of single ISchematicUnit.
        /// </summary>
        /// <param name="node">Node from the graph.</param>
        /// <returns>Rank of the node</returns>
        public int Rank(ISchematicNode node)
        {
            // Only nodes reached by a search from the root have a rank.
            if (!RankDictionary.ContainsKey(node))
            {
                throw new Exception("RankDictionary does not contains specified node");
            }
            return RankDictionary[node];
        }


        /// <summary>
        /// Each action takes the previous one's output graph, so the order RouteBuilder,
        /// SpanningTreeBuilder, EdgeOrderer matters. The layout keeps the spanning-tree root as
        /// Root and the component's original root as Parent.
        /// </summary>
        private ComponentLayout AddLevelComponent(ILevelComponent levelComponent)
        {
            var graph = levelComponent.InternalGraph;
            var remover = new RouteBuilder();
            var alignRemover = new EdgeOrderer();
            var shifter = new SpanningTreeBuilder(levelComponent.Root);

            var actionsList = new List<IGraphActions>()
            {
                remover,
                shifter,
                alignRemover
            };

            actionsList.ForEach(x => graph = x.Execute(graph));

            // Needs shifter.NewRoot, which is only read after the actions have run.
            var lastNode = SearchLastNode(graph, shifter.NewRoot);

            return new ComponentLayout(shifter.NewRoot, graph, lastNode, levelComponent.Root);
        }

        private ISchematicNode SearchLastNode(AdjacencyGraph<ISchematicNode, ISchematicEdge> graph, ISchematicNode root)
        {
            // Local depths, separate from RankDictionary, seeded with the root at depth 0.
            var rankDictionary = new Dictionary<ISchematicNode, int>() { { root, 0 } };

            void LastNodeEdgeTraverse(ISchematicEdge e)
            {
                rankDictionary.Add(e.Target, rankDictionary[e.Source] + 1);
            };


            var search = new DepthFirstSearchAlgorithm<ISchematicNode, ISchematicEdge>(graph);
            search.TreeEdge += LastNodeEdgeTraverse;
            search.Compute(root);

            var maxValue = rankDictionary.Max(x => x.Value);

            // Among nodes tied at maximum depth, takes the first or last in rankDictionary's
            // enumeration order, alternating on each call.
            var first = alternater ? rankDictionary.Where(x => x.Value == maxValue).First() : rankDictionary.Where(x => x.Value == maxValue).Last();

            alternater = !alternater;

			return first.Key;
        }


        /// <summary>
        /// Define object equqlity
        /// </summary>
        /// <param name="other"></param>
        /// <returns>True if objects are equal</returns>
        public bool Equals(ISchematicLevel other)
        {
            // Two levels are equal exactly when their Level.Id values match.
            return Level.Id == other?.Level.Id;
        }

        /// <summary>
        /// Default object hash code method
        /// </summary>
        /// <returns>Hash code of Level.Id</returns>
        public override int GetHashCode()
        {
            // Hashes the same Id that Equals compares, so equal levels hash alike.
            return Level.Id.GetHashCode();
        }

        /// <summary>
        /// Performs obj type casting and checks if obj is not null,
        /// then calls standard Equals method with type cast obj.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>True if objects are equal</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Same Level.Id rule as the typed Equals.
            return obj is ISchematicLevel && Level.Id == (obj as ISchematicLevel).Level.Id;
        }

        /// <summary>
        /// The target always gets the source's rank plus one, replacing any rank it held before.
        /// </summary>
        private void DepthFirstEdgeTraverse(ISchematicEdge edge)
        {
            var sourceRank = Rank(edge.Source);
            if (RankDictionary.ContainsKey(edge.Target))
            {
                RankDictionary[edge.Target] = sourceRank + 1;
                return;
            }

            RankDictionary.Add(edge.Target, sourceRank + 1);
        }

        /// <summary>
        /// Root is the spanning-tree root, LastNode a deepest node, and Parent the component's
        /// original root.
        /// </summary>
        private record ComponentLayout(ISchematicNode Root, AdjacencyGraph<ISchematicNode, ISchematicEdge> Graph, ISchematicNode LastNode, ISchematicNode Parent);
    }
}
