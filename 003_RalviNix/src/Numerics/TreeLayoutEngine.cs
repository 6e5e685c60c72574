/*
 * Computes x/y positions for a rooted tree with a two-pass tidy-tree scheme. Layout must run its
 * steps in order: it creates fresh per-vertex data and builds a ParentTree for sibling lookups. A
 * post-order pass then gives each vertex a preliminary x relative to its siblings plus a modifier
 * for its subtree. A pre-order pass sums the modifiers down the tree into final x and sets y from
 * the parent's y plus the configured separation. Coordinates are then shifted to start at zero and
 * optionally transposed, and child order everywhere is the graph's out-edge order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using App.Spreadsheets;
using QuikGraph;

namespace Numerics
{
    #region Class TreeLayoutEngine

    class TreeLayoutEngine<TVertex, TEdge>
        where TEdge : IEdge<TVertex>
        where TVertex : class
    {
        private readonly double _siblingDistance;
        private readonly double _treeDistance;

        private readonly IEdgeConverter<TVertex, TEdge> _successorSelector;
        private readonly IPathCostCalculator<TVertex, TEdge> _verticalDistanceCalculator;

        private ParentTree<TVertex, TEdge> _tree;

        private IVertexListGraph<TVertex, TEdge> _graph;

        /// <summary>
        /// Rebuilt on every Layout call; its entries hold mutable Position objects that later steps
        /// edit in place.
        /// </summary>
        private Dictionary<TVertex, VertexData<TVertex>> _vertexData;

        /// <summary>
        /// 返回各顶点坐标位置的集合。
        /// </summary>
        public IReadOnlyDictionary<TVertex, Point> VertexLocations => _vertexData.ToDictionary(
            pair => pair.Key, 
            pair => new Point(pair.Value.Coordinates.XCoordinate, pair.Value.Coordinates.YCoordinate));

        public TreeLayoutEngine(
            double treeWidth, 
            double treeHeight,
            IEdgeConverter<TVertex, TEdge> successorSelector = null,
            IPathCostCalculator<TVertex, TEdge> verticalDistanceCalculator = null)
        {
            // treeWidth becomes the minimum horizontal gap between adjacent siblings and contours;
            // treeHeight only feeds the default FixedSeparation.
            _siblingDistance = treeWidth;
            _treeDistance = treeHeight;
            _successorSelector = successorSelector ?? new FirstChildSelector<TVertex, TEdge>();
            _verticalDistanceCalculator = verticalDistanceCalculator ?? new FixedSeparation<TVertex, TEdge>(_treeDistance);
        }

        public void Layout(IVertexListGraph<TVertex, TEdge> inputGraph, TVertex rootVertex, DuctShape layoutMode = DuctShape.Round)
        {
            InitializeTree(inputGraph);

            InitializeSpanningTree(rootVertex);

            FirstWalk(rootVertex);

            // Starting the sum at minus the root's prelim places the root at x = 0 before
            // normalisation.
            SecondeWalk(rootVertex, _vertexData[rootVertex].prelim * -1);

            FinalizeVertexLocations();

            SetRootLayout(layoutMode);
        }

        private void InitializeTree(IVertexListGraph<TVertex, TEdge> inputGraph)
        {
            _graph = inputGraph;
            _vertexData = new Dictionary<TVertex, VertexData<TVertex>>();
            foreach (var vertex in _graph.Vertices)
            {
                _vertexData.Add(vertex, new VertexData<TVertex>());
            }
        }

        private void InitializeSpanningTree(TVertex vertex)
        {
            _tree = new ParentTree<TVertex, TEdge>(_graph, vertex);
        }

        private void SetRootLayout(DuctShape layoutMode)
        {
            if (layoutMode == DuctShape.Round)
            {
                return;
            }
            // Swaps X and Y of every vertex, so depth runs along X instead of Y. Editing location
            // works because Position is a reference type.
            foreach (var entry in _vertexData)
            {
                var location = entry.Value.Coordinates;
                var temp = location.XCoordinate;
                location.XCoordinate = location.YCoordinate;
                location.YCoordinate = temp;
            }
        }

        private void FirstWalk(TVertex vertex)
        {
            if (_tree.IsLeaf(vertex))
            {
                // A leaf is placed one sibling distance to the right of its left sibling, so three
                // leaf siblings get 0, d and 2d; a first child stays at 0.
                var leftLeafVertex = _tree.GetLeftSibling(vertex);
                if (leftLeafVertex != null)
                {
                    _vertexData[vertex].prelim = _vertexData[leftLeafVertex].prelim + _siblingDistance;
                }
                return;
            }

            // The first child is the fallback ancestor for Apportion until a later subtree extends
            // the left contour.
            TVertex defaultAncestor = _graph.OutEdge(vertex, 0).Target;

            foreach (var edge in _graph.OutEdges(vertex))
            {
                var childVertex = edge.Target;
                FirstWalk(childVertex);
                Apportion(childVertex, ref defaultAncestor);
            }

            ExecuteShifts(vertex);

            // The parent sits over the average preliminary x of the vertices the successor
            // selector yields from its out-edges.
            var midpoint = _successorSelector.ToVertices(_graph.OutEdges(vertex)).Average(GetPrelim);

            var leftVertex = _tree.GetLeftSibling(vertex);
            if (leftVertex != null)
            {
                _vertexData[vertex].prelim = _vertexData[leftVertex].prelim + _siblingDistance;
                // The modifier moves the whole child subtree under the parent. Children at 0 and d
                // give a midpoint of d/2; with a left sibling at 0, this vertex gets prelim d and
                // modifier d/2.
                _vertexData[vertex].modifier = _vertexData[vertex].prelim - midpoint;
            }
            else
            {
                _vertexData[vertex].prelim = midpoint;
            }
        }

        private void Apportion(TVertex vertex, ref TVertex defaultAncestor)
        {
            var leftVertex = _tree.GetLeftSibling(vertex);
            if (leftVertex == null)
            {
                return;
            }
            // Walks down level by level, pairing the right contour of the left siblings' subtrees
            // (vimTail) with the left contour of this subtree (vipTail), and tracks the outer
            // contours vomHead and vomTail. The four sums accumulate modifiers, so each contour
            // vertex's true x is its prelim plus its sum.
            var vipTail = vertex;
            var vomTail = vertex;
            var vimTail = leftVertex;
            var vomHead = _tree.GetLeftmostSibling(vipTail);

            if (vomHead == null)
            {
                return;
            }
            
            var sipModify = _vertexData[vipTail].modifier;
            var sopModify = _vertexData[vomTail].modifier;
            var simModify = _vertexData[vimTail].modifier;
            var somModify = _vertexData[vomHead].modifier;

            while (GetRightmostChild(vimTail) != null && GetLeftmostChild(vipTail) != null && GetLeftmostChild(vomHead) != null)
            {
                vimTail = GetRightmostChild(vimTail);
                vipTail = GetLeftmostChild(vipTail);
                vomHead = GetLeftmostChild(vomHead);
                vomTail = GetRightmostChild(vomTail);
                _vertexData[vomTail].thread = vertex;

                // Overlap at this level is the left contour's x minus the right contour's x plus
                // the sibling gap; a positive value means this subtree must move right by that
                // amount.
                var distance = _vertexData[vimTail].prelim + simModify - (_vertexData[vipTail].prelim + sipModify) + _siblingDistance;

                if (distance > 0)
                {
                    var ancestor = GetAncestor(vimTail);
                    ancestor = (ancestor == null || ancestor.Equals(null)) ? defaultAncestor : ancestor;
                    MoveVertex(ancestor, vertex, distance);
                    sipModify += distance;
                    sopModify += distance;
                }

                sopModify += _vertexData[vomTail].modifier;
                sipModify += _vertexData[vipTail].modifier;
                somModify += _vertexData[vomHead].modifier;
                simModify += _vertexData[vimTail].modifier;
            }

            if (GetRightmostChild(vimTail) != null && GetRightmostChild(vomTail) == null)
            {
                // When one side is deeper, this links the end of the shallower contour to the next
                // contour vertex and corrects its modifier. Later walks through GetLeftmostChild
                // and GetRightmostChild then see the right offsets.
                _vertexData[vomTail].ancestorLink = GetRightmostChild(vimTail);
                _vertexData[vomTail].modifier += simModify - sopModify;
            }

            if (GetLeftmostChild(vipTail) != null && GetLeftmostChild(vomHead) == null)
            {
                _vertexData[vomHead].ancestorLink = GetLeftmostChild(vipTail);
                _vertexData[vomHead].modifier += sipModify - somModify;
                defaultAncestor = vertex;
            }
        }

        private void MoveVertex(TVertex leftVertex, TVertex rightVertex, double moveSpace)
        {
            // Spreads the move over the siblings in between. With left index 0, right index 2 and
            // moveSpace 6, the right sibling gets change -3 and shift +6 and the left sibling gets
            // change +3; ExecuteShifts later turns these into a move of 3 for the middle sibling.
            var interval = _tree.GetSiblingIndex(rightVertex) - _tree.GetSiblingIndex(leftVertex);
            _vertexData[rightVertex].change -= moveSpace / interval;
            _vertexData[rightVertex].shift += moveSpace;
            _vertexData[leftVertex].change += moveSpace / interval ;
            _vertexData[rightVertex].prelim += moveSpace;
            _vertexData[rightVertex].modifier += moveSpace;
        }

        private TVertex GetAncestor(TVertex vertexHead)
        {
            // Takes the stored thread of the contour vertex as the candidate and accepts it only
            // when its parent equals the parent of vertexHead; otherwise the caller falls back to
            // defaultAncestor.
            var ancestor = _vertexData[vertexHead].thread;
            var parent = _tree.GetParent(ancestor);
            if (parent == null || parent.Equals(null))
            {
                return default(TVertex);
            }
            if (!parent.Equals(_tree.GetParent(vertexHead)))
            {
                return default(TVertex);
            }
            return ancestor;
        }

        private void ExecuteShifts(TVertex vertex)
        {
            if (_tree.IsLeaf(vertex))
            {
                return;
            }
            var shift = 0.0;
            var predecessorChange = 0.0;
            // Runs right to left so each child receives the shift accumulated from the siblings to
            // its right. In the MoveVertex example, the child at index 1 gets 6 - 3 = 3 and the
            // child at index 0 gets 0.
            for (var i = _graph.OutDegree(vertex) - 1; i >= 0; i--)
            {
                var childVertex = _graph.OutEdge(vertex, i).Target;
                _vertexData[childVertex].prelim += shift;
                _vertexData[childVertex].modifier += shift;
                predecessorChange += _vertexData[childVertex].change;
                shift += _vertexData[childVertex].shift + predecessorChange;
            }
        }

        public TVertex GetRightmostChild(TVertex vertex)
        {
            var OutEdges = _graph.OutEdges(vertex).ToList();
            var num = OutEdges.Count;
            if(num != 0)
            {
                return OutEdges[num-1].Target;
            }
            // A vertex without children continues the contour through the link that Apportion
            // sets, or yields null if there is none.
            return _vertexData[vertex].ancestorLink;
        }

        public TVertex GetLeftmostChild(TVertex vertex)
        {
            var OutEdges = _graph.OutEdges(vertex).ToList();
            if (OutEdges.Count != 0)
            {
                return OutEdges[0].Target;
            }
            return _vertexData[vertex].ancestorLink;
        }

        private void SecondeWalk(TVertex vertex, double modifySum)
        {
            _vertexData[vertex].Coordinates.XCoordinate = _vertexData[vertex].prelim + modifySum;
            var parent = _tree.GetParent(vertex);
            // Y is the parent's Y plus the calculator's separation, and the root gets 0; the
            // pre-order walk ensures the parent's Y is already set.
            var verticalDistance = _verticalDistanceCalculator.GetSeparation(parent, vertex, _graph);
            _vertexData[vertex].Coordinates.YCoordinate = (parent == null || parent.Equals(null)) ? 0 : _vertexData[parent].Coordinates.YCoordinate + verticalDistance;
            foreach (var TEdge in _graph.OutEdges(vertex))
            {
                SecondeWalk(TEdge.Target, modifySum + _vertexData[vertex].modifier);
            }
        }

        private void FinalizeVertexLocations()
        {
            // Translates so the smallest X and Y become 0; for example, X values -5, 0 and 5
            // become 0, 5 and 10.
            var minX = _vertexData.Values.Min(item => item.Coordinates.XCoordinate);
            var minY = _vertexData.Values.Min(item => item.Coordinates.YCoordinate);
            foreach (var entry in _vertexData)
            {
                var location = entry.Value.Coordinates;
                location.XCoordinate -= minX;
                location.YCoordinate -= minY;
            }
        }

        private double GetPrelim(TVertex vertex)
        {
            return _vertexData[vertex].prelim;
        }
    }

    #endregion
}
