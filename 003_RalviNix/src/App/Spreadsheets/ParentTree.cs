/*
 * Answers parent and sibling questions about a directed graph treated as a tree. The constructor
 * copies every out-edge of the input graph reversed into a second adjacency graph, so that a
 * vertex's out-edges there lead to its parents. Parent lookups read that copy, while sibling and
 * leaf queries go back to the input graph and use its out-edge order as sibling order. The sibling
 * methods all work from the list GetChildren returns, and they give the default value when the
 * vertex has no parent or already sits at the end asked for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuikGraph;
using QuikGraph.Collections;

namespace App.Spreadsheets
{
    class ParentTree<TVertex, TEdge> where TEdge : IEdge<TVertex>
    {
        private readonly IVertexListGraph<TVertex, TEdge> originalGraph;
        private readonly AdjacencyGraph<TVertex, IEdge<TVertex>> parentedGraph;

        public ParentTree(
            IVertexListGraph<TVertex, TEdge> inputGraph,
            TVertex rootVertex)
        {
            // Kept so that sibling and leaf queries follow the input's own out-edge order.
            originalGraph = inputGraph;
            parentedGraph = new AdjacencyGraph<TVertex, IEdge<TVertex>>();
            foreach (var vertex in originalGraph.Vertices)
            {
                foreach (var outEdge in originalGraph.OutEdges(vertex))
                {
                    var parentedEdge = new Edge<TVertex>(outEdge.Target, outEdge.Source);
                    // Adds both endpoints as needed, so a vertex that is in no edge at all never
                    // enters the reversed graph.
                    parentedGraph.AddVerticesAndEdge(parentedEdge);
                }
            }
        }

        /// <summary>
        /// 根据节点得到直属父节点。
        /// </summary>
        public TVertex GetParent(TVertex vertexHead)
        {
            if (vertexHead == null || vertexHead.Equals(default(TVertex)))
            {
                return default(TVertex);
            }
            if (!parentedGraph.ContainsVertex(vertexHead))
            {
                return default(TVertex);
            }
            // The root, or any vertex with no incoming edge, has no out-edge in the reversed graph
            // and gets the default result. With several incoming edges, only the first reversed
            // edge's target is returned.
            var parentedEdges = parentedGraph.OutEdges(vertexHead).ToArray();
            return parentedEdges.Any() 
                ? parentedEdges.First().Target 
                : default(TVertex);
        }

        /// <summary>
        /// Counts the vertex's incoming edges in the input graph through the reversed out-degree;
        /// -1 marks a vertex that is in no edge at all.
        /// </summary>
        public int GetParentCount(TVertex vertex)
        {
            return parentedGraph.ContainsVertex(vertex)
                ? parentedGraph.OutDegree(vertex)
                : -1;
        }

        /// <summary>
        /// 得到某一节点在其父节点的直属子节点中的顺位序号。
        /// </summary>
        public int GetSiblingIndex(TVertex vertex)
        {
            var parentVertex = GetParent(vertex);
            if (parentVertex == null || parentVertex.Equals(default(TVertex)))
            {
                return -1;
            }
            // Gives the vertex's position among its parent's children in out-edge order, so a
            // third child gives 2; a vertex with no parent gives -1.
            return originalGraph.OutEdges(parentVertex).Select(pair => pair.Target).ToList().IndexOf(vertex);
        }

        /// <summary>
        /// 得到一节点在其父节点的直属子节点中最左侧（第一个）的节点。
        /// </summary>
        public TVertex GetLeftmostSibling(TVertex vertex)
        {
            // The sibling list includes the vertex itself; index 0 means it is already leftmost,
            // so default is returned rather than the vertex.
            var siblings = GetChildren(vertex);
            var index = siblings.IndexOf(vertex);
            if (index == -1)
            {
                return default(TVertex);
            }
            if (index == 0)
            {
                return default(TVertex);
            }
            return siblings[0];
        }

        /// <summary>
        /// 得到一节点在其父节点的直属子节点中最右侧（最后一个）的节点。
        /// </summary>
        public TVertex GetRightmostSibling(TVertex vertex)
        {
            var siblings = GetChildren(vertex);
            var index = siblings.IndexOf(vertex);
            if (index == -1)
            {
                return default(TVertex);
            }
            if (index == siblings.Count - 1)
            {
                return default(TVertex);
            }
            return siblings[siblings.Count - 1];
        }

        /// <summary>
        /// 得到某一节点在其父节点的直属子节点中左侧（上一位）的节点。
        /// </summary>
        public TVertex GetLeftSibling(TVertex vertex)
        {
            var siblings = GetChildren(vertex);
            var index = siblings.IndexOf(vertex);
            if (index == -1)
            {
                return default(TVertex);
            }
            if (index == 0)
            {
                return default(TVertex);
            }
            return siblings[index - 1];
        }

        /// <summary>
        /// 得到某一节点在其父节点的直属子节点中右侧（下一位）的节点。
        /// </summary>
        public TVertex GetRightSibling(TVertex vertex)
        {
            var siblings = GetChildren(vertex);
            var index = siblings.IndexOf(vertex);
            if (index == -1)
            {
                return default(TVertex);
            }
            if (index == siblings.Count - 1)
            {
                return default(TVertex);
            }
            return siblings[index + 1];
        }

        /// <summary>
        /// 得到某一节点的所有兄弟节点
        /// </summary>
        public IList<TVertex> GetChildren(TVertex vertex)
        {
            var parentVertex = GetParent(vertex);
            if (parentVertex == null || parentVertex.Equals(default(TVertex)))
            {
                return new List<TVertex>();
            }
            var OutEdges = originalGraph.OutEdges(parentVertex);
            return OutEdges.Select(pair => pair.Target).ToList();
        }

        /// <summary>
        /// 是否是最底层的节点
        /// </summary>
        public bool IsLeaf(TVertex vertex)
        {
            return !originalGraph.OutEdges(vertex).Any();
        }
    }
}
