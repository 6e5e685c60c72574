/*
 * Groups the vertices of a directed graph into runs of elements that lie along parallel
 * directions, and picks the longest element of each run as its root. Compute copies the graph into
 * an undirected one and bridges over vertices that have no direction. It then drops every edge
 * whose two ends are not parallel and collects the connected components that remain. The source
 * graph is only read, so Compute can be called more than once and gives the same groups each time.
 */
using System;
using System.Collections.Generic;
using QuikGraph;
using QuikGraph.Algorithms.ConnectedComponents;
using System.Linq;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Models.Graph;

namespace RalviNix.SmartAnnotation.Managers;

/// <summary>
///     Class DirectionalPathFinder.
/// </summary>
/// <typeparam name="TVertex">The type of the vertex.</typeparam>
/// <typeparam name="TEdge">The type of the edge.</typeparam>
internal class DirectionalPathFinder<TVertex, TEdge>
    where TVertex : IDirectionalElement, IEquatable<TVertex>
    where TEdge : IEdge<TVertex>
{
    private readonly AdjacencyGraph<TVertex, TEdge> _graph;

    /// <summary>
    ///     Initializes a new instance of the <see cref="DirectionalPathFinder{TVertex, TEdge}" /> class.
    /// </summary>
    /// <param name="graph">The graph.</param>
    public DirectionalPathFinder(AdjacencyGraph<TVertex, TEdge> graph)
    {
        _graph = graph;
    }

    /// <summary>
    ///     Computes this instance.
    /// </summary>
    /// <returns>IEnumerable&lt;GraphRun&gt;.</returns>
    public IEnumerable<GraphRun<TVertex>> Compute()
    {
        // An undirected copy lets edges be removed and added freely, and it makes connectivity
        // ignore which way each original edge pointed.
        var undirectedGraph = new UndirectedGraph<TVertex, Edge<TVertex>>();

        foreach (var node in _graph.Vertices)
            undirectedGraph.AddVertex(node);

        foreach (var e in _graph.Edges)
            undirectedGraph.AddEdge(new Edge<TVertex>(e.Source, e.Target));

        // A vertex without a direction is cut out and its neighbours are linked pairwise instead.
        // For example, with A–N–B, where N has a null direction, edges A–N and N–B are replaced by
        // A–B. N ends up isolated and forms a run of its own.
        foreach (var node in undirectedGraph.Vertices.Where(v => v.Direction is null))
        {
            var edges = undirectedGraph.AdjacentEdges(node).ToList();
            foreach (var edge in edges)
                undirectedGraph.RemoveEdge(edge);
            var connectedNode = edges.Select(e => e.Source.Equals(node) ? e.Target : e.Source).ToList();
            foreach (var vertex in connectedNode)
            foreach (var vertexForConnection in connectedNode)
            {
                if (undirectedGraph.ContainsEdge(vertex, vertexForConnection))
                    continue;

                if (undirectedGraph.ContainsEdge(vertexForConnection, vertex))
                    continue;

                if (vertex.Equals(vertexForConnection))
                    continue;

                undirectedGraph.AddEdge(new Edge<TVertex>(vertex, vertexForConnection));
            }
        }

        // ToList snapshots the edges so removal doesn't disturb the enumeration. Only edges
        // between parallel vertices survive, so each component is one straight run.
        foreach (var e in undirectedGraph.Edges.ToList())
            if (!HaveSameDirection(e.Source, e.Target))
                undirectedGraph.RemoveEdge(e);

        var connectedComponents = new ConnectedComponentsAlgorithm<TVertex, Edge<TVertex>>(undirectedGraph);
        connectedComponents.Compute();
        var vertexGroups = new Dictionary<int, GraphRun<TVertex>>();
        foreach (var groupByComponentId in undirectedGraph.Vertices.GroupBy(v => connectedComponents.Components[v]))
        {
            var componentId = groupByComponentId.Key;
            // The root is the vertex with the greatest Length. On a tie, the first one in vertex
            // order wins.
            var root = groupByComponentId.OrderByDescending(v => v.Length).FirstOrDefault();
            vertexGroups[componentId] = new GraphRun<TVertex>(componentId, groupByComponentId.ToList(), root);
        }

        return vertexGroups.Values;
    }

    private bool HaveSameDirection(IDirectionalElement a, IDirectionalElement b)
    {
        // A null direction never counts as parallel, which keeps directionless vertices out of
        // runs.
        if (a.Direction is null || b.Direction is null) return false;
        // The absolute dot product makes opposite directions count as the same. For example,
        // (1,0,0) and (-1,0,0) give |−1| = 1, within 0.001.
        return Math.Abs(a.Direction.DotProduct(b.Direction)).IsAlmostEqual(1, 0.001);
    }
}
