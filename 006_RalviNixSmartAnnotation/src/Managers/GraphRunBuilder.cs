using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Models.Graph;
using RalviNix.SmartAnnotation.Services;
using RalviNix.SmartAnnotation.Views;
using QuikGraph;

namespace RalviNix.SmartAnnotation.Managers;

/// <summary>
/// Dimensions run build
/// </summary>
public class GraphRunBuilder
{
	private readonly ElementGraphService _elementGraphService;

	public GraphRunBuilder(
		Document document,
		View view,
		IActionProgressHandler progressHandler
		)
	{
		_elementGraphService = new ElementGraphService(document, view, progressHandler);
	}

	public GraphRunBuilder(
		Document document,
		View view
		)
	{
		// No progress handler is passed here, so building the graph reports no progress.
		_elementGraphService = new ElementGraphService(document, view, null);
	}

	/// <summary>
	/// Compute graph runs
	/// </summary>
	/// <param name="selectedElementsIds">Selected elements ids</param>
	/// <returns>Dimensions runs</returns>
	public IList<GraphRun<IGraphNode>> BuildDimensionGraphRun(IList<LinkElementId> selectedElementsIds)
	{
		var graph = BuildGraph(selectedElementsIds);
		return BuildDimensionGraphRun(graph);
	}

	/// <summary>
	/// Compute dimensions path from specified graph
	/// </summary>
	/// <param name="graph">Graph</param>
	/// <returns>Dimensions runs</returns>
	private IList<GraphRun<IGraphNode>> BuildDimensionGraphRun(AdjacencyGraph<IGraphNode, IGraphEdge> graph)
	{
		// Dimension runs use the directional path finder; tag runs use the plain path finder on
		// the same kind of graph.
		var pathFinder = new DirectionalPathFinder<IGraphNode, IGraphEdge>(graph);
		return pathFinder.Compute().ToList();
	}

	/// <summary>
	/// The graph is rebuilt from the selection on each call; callers wanting both dimension and tag
	/// runs can call BuildGraph once and reuse it.
	/// </summary>
	public IList<GraphRun<IGraphNode>> BuildTagGraphRun(List<LinkElementId> selectedElementsIds)
	{
		var graph = BuildGraph(selectedElementsIds);
		return BuildTagGraphRun(graph);
	}

	/// <summary>
	/// Runs for an annotation job: a dimension job takes the dimension runs, every other job the tag runs.
	/// </summary>
	public IList<GraphRun<IGraphNode>> BuildGraphRun(AnnotationJobAction action, List<LinkElementId> selectedElementsIds) =>
		action == AnnotationJobAction.DimensionAndArrange ? BuildDimensionGraphRun(selectedElementsIds) : BuildTagGraphRun(selectedElementsIds);

	private IList<GraphRun<IGraphNode>> BuildTagGraphRun(AdjacencyGraph<IGraphNode, IGraphEdge> graph)
	{
		var pathFinder = new PathFinder<IGraphNode, IGraphEdge>(graph);
		return pathFinder.Compute();
	}

	/// <summary>
	/// Build graph using selection elements
	/// </summary>
	/// <param name="selectedElementsIds">Selected elements</param>
	/// <returns>Graph</returns>
	public AdjacencyGraph<IGraphNode, IGraphEdge> BuildGraph(IList<LinkElementId> selectedElementsIds)
	{
		return _elementGraphService.BuildGraph(selectedElementsIds);
	}
}
