/*
 * Builds a new graph holding every out-edge of the input, adding each vertex's edges sorted so
 * that non-riser targets come before riser targets. Vertices come in only through edges, so a
 * vertex with no edges is not copied.
 */
using App.Spreadsheets;
using RalviNix.SchematicTools.Models.Schematic.Actions;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using QuikGraph;
using System.Linq;

namespace SchematicLayout
{
    internal class RiserFirstGraphCopy : IGraphActions
    {
        public AdjacencyGraph<ISchematicNode, ISchematicEdge> Execute(AdjacencyGraph<ISchematicNode, ISchematicEdge> graph)
        {
            var tempGraph = new AdjacencyGraph<ISchematicNode, ISchematicEdge>();

            foreach (var node in graph.Vertices)
            {
                // Within each riser group, edges to farther targets (by NodeDistance) are added
                // first, which fixes their out-edge order in the copy.
                foreach (var edge in graph.OutEdges(node).OrderBy(e => e.Target.ContainsRiser).ThenByDescending(e => GraphExtensions.NodeDistance(node, e.Target)))
                {
                    tempGraph.AddVerticesAndEdge(edge);
                }
            }
            return tempGraph;
        }
    }
}
