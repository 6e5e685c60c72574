/*
 * Supplies one constant vertical gap between any two vertices, ignoring both vertices and the
 * graph; the tree layout uses it by default with its tree height.
 */
using System.Collections.Generic;
using System.Linq;
using Numerics;
using QuikGraph;

namespace App.Spreadsheets
{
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
}
