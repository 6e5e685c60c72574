/*
 * Splits a directed graph into numbered runs of vertex paths using depth-first search. Compute
 * picks the walk roots by in-degree, and Dfs records each finished path. Both share the visited
 * set and the path list, which are never cleared, so a second Compute on the same instance walks
 * nothing new.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using QuikGraph;
using RalviNix.SmartAnnotation.Extensions;
using static RalviNix.SmartAnnotation.Properties.Resources;

namespace RalviNix.SmartAnnotation.Managers;

internal class PathFinder<TVertex, TEdge>
    where TVertex : IEquatable<TVertex>
    where TEdge : IEdge<TVertex>
{
    private readonly AdjacencyGraph<TVertex, TEdge> _graph;
    private readonly HashSet<TVertex> _visited;
    private readonly List<(int, List<TVertex>)> _pathList;

    public PathFinder(AdjacencyGraph<TVertex, TEdge> graph)
    {
        _graph = graph;
        _visited = [];
        _pathList = [];
    }

    //FindAllPath
    public List<GraphRun<TVertex>> Compute()
    {
        Dictionary<TVertex, int> inputDegree = [];

        foreach (TVertex vertex in _graph.Vertices)
        {
            inputDegree[vertex] = 0;
        }

        foreach (var edge in _graph.Edges)
        {
            inputDegree[edge.Target]++;
        }

        // Ascending in-degree puts source vertices first, so the first walk starts where no edge
        // arrives.
        TVertex[] startPoints = [.. _graph.Vertices.OrderBy(v => inputDegree[v])];

        int innerRunIndex = 0;
        // The loop ends once FirstOrDefault finds no unvisited vertex and yields default.
        for (TVertex root = startPoints.FirstOrDefault() ;
            !root?.Equals(default) ?? false;
            root = startPoints.FirstOrDefault(v => !_visited.Contains(v)), innerRunIndex++)
        {
            Dfs(_graph, [], root, innerRunIndex);
        }

        var list = _pathList.Select(p => new GraphRun<TVertex>(p.Item1, p.Item2, p.Item2.Count > 0 ? p.Item2[^1] : default)).ToList();

        return list;
    }

    private void Dfs(AdjacencyGraph<TVertex, TEdge> graph, List<TVertex> currentPath, TVertex root, int runIndex)
    {
        if (_visited.Contains(root))
            return;

        _visited.Add(root);
        currentPath.Add(root);

        if (graph.OutDegree(root) == 0)
        {
            _pathList.Add((runIndex, new List<TVertex>(currentPath)));
        }
        else
        {
            for (int i = 0; i < graph.OutDegree(root); i++)
            {
                TVertex neighbour = graph.OutEdge(root, i).Target;
                if(_visited.Contains(neighbour) && !_pathList.Any(p=> p.Item2.StartWith(currentPath)))
                {
                    _pathList.Add((runIndex, new List<TVertex>(currentPath)));
                    continue;
                }

                // Only the first out-edge extends the current path, and each further branch starts
                // an empty path; for example, edges A→B and A→C give the runs [A,B] and [C].
                Dfs(graph, i == 0 ? currentPath : new List<TVertex>(), neighbour, runIndex);
            }
        }

        // Popping the root restores the caller's list, which the first-branch recursion shares.
        currentPath.RemoveAt(currentPath.Count - 1);
    }
}
