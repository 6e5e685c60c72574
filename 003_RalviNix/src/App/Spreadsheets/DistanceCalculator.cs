using System.Collections.Generic;
using System.Linq;
using Numerics;
using QuikGraph;

namespace App.Spreadsheets
{
    /// <summary>
    /// Gives every parent and child pair the same vertical gap, whatever vertices are passed.
    /// </summary>
    class FixedSeparation<TVertex, TEdge> : IPathCostCalculator<TVertex, TEdge>
        where TEdge : IEdge<TVertex>
    {
        private readonly double verticalDistance;

        private double VerticalDistance => verticalDistance;

        public FixedSeparation(double treeHeight)
        {
            verticalDistance = treeHeight;
        }

        public double GetSeparation(TVertex leftVertex, TVertex rightVertex, IVertexListGraph<TVertex, TEdge> graph)
        {
            return VerticalDistance;
        }
    }

    /// <summary>
    /// Chooses the first child as the one the parent is placed over; throws if the edge sequence is
    /// empty, so it must only get non-leaf vertices.
    /// </summary>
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
