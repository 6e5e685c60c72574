/*
 * Contract that measures a numeric separation between two vertices of a given graph.
 */
using QuikGraph;
namespace App.Spreadsheets
{
    internal interface IPathCostCalculator<TVertex, TEdge> where TEdge : IEdge<TVertex>
    {
        double GetSeparation(TVertex source, TVertex target, IVertexListGraph<TVertex, TEdge> graph);
    }
}
