/*
 * Labels each node reachable from the graph's first vertex with a branch name through a
 * depth-first walk. Main-route nodes get the main branch, and others get a dotted path of sibling
 * counters. A visited set means each node is labelled once, and the longest path becomes the
 * indentation depth that is reported to the observer after Execute.
 */
using System.Collections.Generic;
using System.Linq;
using RalviNix.SchematicTools.Models.Schematic.Actions.Observers;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using QuikGraph;

namespace RalviNix.SchematicTools.Models.Schematic.Actions
{
    public class BranchIndexer : IGraphActions
    {
        private const string BranchSeparator = ".";

        private AdjacencyGraph<ISchematicNode, ISchematicEdge> _graph;
        private int _maxIndentation;
        private IIndentationObserver _observer;
        private readonly HashSet<ISchematicNode> _visitedNodes;

        public BranchIndexer()
        {
            _visitedNodes = new HashSet<ISchematicNode>();
        }

        /// <summary>
        /// The observer is told the deepest branch level once the graph is indexed.
        /// </summary>
        public BranchIndexer(IIndentationObserver observer) : this()
        {
            _observer = observer;
        }

        public AdjacencyGraph<ISchematicNode, ISchematicEdge> Execute(AdjacencyGraph<ISchematicNode, ISchematicEdge> graph)
        {
            _graph = graph;
            // An empty graph makes First throw; the walk starts with an empty path, so top-level
            // side branches become "1", "2" and so on.
            IndexBranches(graph.Vertices.First(), new List<int>(), 0);
            _observer?.OnIndentationCalculationFinished(_maxIndentation);
            return graph;
        }

        /// <summary>
        /// Assigns a branch to the node unless it already has one
        /// </summary>
        private void AssignBranch(ISchematicNode node, List<int> branchPath)
        {
            if (node.Branch != null)
            {
                return;
            }

            if (node.IsOnMainRoute)
            {
                node.Branch = Branch.MainBranch;
                return;
            }

            // A path of [2, 1] becomes "2.1" before the cast to Branch.
            node.Branch = (Branch)string.Join(BranchSeparator, branchPath);
        }

        /// <summary>
        /// Walks the graph depth first, continuing the current branch along the main edge
        /// and opening a new sub branch for every other outgoing edge
        /// </summary>
        private void IndexBranches(ISchematicNode node, List<int> branchPath, int branchCounter)
        {
            if (_visitedNodes.Contains(node))
            {
                return;
            }

            _visitedNodes.Add(node);
            AssignBranch(node, branchPath);

            // Depth is the path length, so "2.1" counts as 2.
            if (branchPath.Count > _maxIndentation)
            {
                _maxIndentation = branchPath.Count;
            }

            // Ordering by the boolean puts non-main edges first, so side branches take their
            // numbers before a main edge is followed.
            var outEdges = _graph.OutEdges(node).OrderBy(e => e.IsMainEdge).ToList();
            var continuingEdge = outEdges
                .Where(e => node.NodeType != TreeNodeType.TeeBranch || e.Target.IsOnMainRoute)
                .OrderByDescending(e => e.Target.IsOnMainRoute)
                .ThenByDescending(e => e.IsMainEdge)
                .FirstOrDefault();

            foreach (var edge in outEdges)
            {
                if (edge == null)
                {
                    continue;
                }

                if (ReferenceEquals(edge, continuingEdge))
                {
                    IndexBranches(edge.Target, branchPath, branchCounter);
                }
                else
                {
                    // Side edges listed before the continuing edge bump this by-value counter
                    // first, so numbering carries on: from path [] with counter 0, a side edge
                    // gets [1], the continuing child receives counter 1, and its own side edge
                    // gets [2].
                    var subBranchPath = new List<int>(branchPath) { ++branchCounter };
                    IndexBranches(edge.Target, subBranchPath, 0);
                }
            }
        }

        public IGraphActions AddObserver(IIndentationObserver observer)
        {
            _observer = observer;
            return this;
        }
    }
}
