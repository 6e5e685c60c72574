/*
 * An edge converter that follows only the first out-edge, returning a one-item list with its
 * target; First throws InvalidOperationException when there are no out-edges.
 */
using System.Collections.Generic;
using System.Linq;
using Numerics;
using QuikGraph;

namespace App.Spreadsheets
{
    class FirstChildSelector<TVertex, TEdge> : IEdgeConverter<TVertex, TEdge>
        where TEdge : IEdge<TVertex>
    {
        public IEnumerable<TVertex> ToVertices(IEnumerable<TEdge> OutEdges)
        {
            return new List<TVertex>
            {
                OutEdges.First().Target
            };
        }
    }
}
