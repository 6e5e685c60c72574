/*
 * Extension helpers for a schematic graph: adding vertices without duplicates, comparing node
 * levels and distances, and flagging edges whose median nodes fall in either of two excluded
 * categories.
 */
using System.Linq;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using QuikGraph;

namespace App.Spreadsheets;

internal static class GraphExtensions
{
	public static TVertex GetOrAddVertex<TVertex, TEdge>(this AdjacencyGraph<TVertex, TEdge> graph, TVertex node) where TEdge : IEdge<TVertex>
	{
		if (!graph.ContainsVertex(node))
		{
			graph.AddVertex(node);
		}
		// Returns the stored vertex equal to node, which may be an earlier instance rather than
		// the one passed in.
		return graph.Vertices.First((TVertex edge) => edge.Equals(node));
	}

	public static bool IsSameLevel(this ISchematicNode node, ISchematicNode other)
	{
		return node.Level.Id.Equals(other.Level.Id);
	}

	public static double NodeDistance(this ISchematicNode node, ISchematicNode other)
	{
		// Connector origins are used only when both nodes have one; otherwise location points are
		// compared.
		if (node.InputConnector != null && other.InputConnector != null)
		{
			return node.InputConnector.Origin.DistanceTo(other.InputConnector.Origin);
		}
		return node.LocationPoint.DistanceTo(other.LocationPoint);
	}

	public static bool HasExcludedMedianNode(this ISchematicEdge edge)
	{
		return edge.MedianNodes.Any((ISchematicNode info) => info.Category.Id.IntegerValue == -2008020 || info.Category.Id.IntegerValue == -2008050);
	}
}
