/*
 * Maps a sequence of edges to vertices; the in and out variance lets one converter serve narrower
 * edge types and wider vertex types.
 */
using System.Collections.Generic;
using QuikGraph;

namespace Numerics
{
    internal interface IEdgeConverter<out TVertex, in TEdge> where TEdge : IEdge<TVertex>
    {
        IEnumerable<TVertex> ToVertices(IEnumerable<TEdge> edges);
    }
}
