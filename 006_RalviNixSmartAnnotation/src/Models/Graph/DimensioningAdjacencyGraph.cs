using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models.ElementReference;
using QuikGraph;

namespace RalviNix.SmartAnnotation.Models.Graph;

/// <summary>
/// Represents an adjacency graph for managing dimensioning relationships between elements.
/// </summary>
internal class DimensioningAdjacencyGraph
{
    /// <summary>
    /// The underlying directed graph structure.
    /// </summary>
    private AdjacencyGraph<DimensionGraphNode, DimensionGraphEdge> _graph;

    /// <summary>
    /// Gets the sorted dimensioning direction for the graph for circuitory installation.
    /// </summary>
    public XYZ Direction { get; }
    
    /// <summary>
    /// A unique id for each setting that controls the behavior of the dimensioning graph.
    /// </summary>
    public Guid SettingId { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="DimensioningAdjacencyGraph"/> class.
    /// </summary>
    /// <param name="graph">The underlying graph structure for dimensioning.</param>
    /// <param name="direction">The sorted dimensioning direction.</param>
    /// <param name="settingId">
    /// A unique identifier (GUID) for each installation, used to maintain consistent
    /// behavior of the dimensioning graph across installation systems.
    /// </param>
    public DimensioningAdjacencyGraph(AdjacencyGraph<DimensionGraphNode, DimensionGraphEdge> graph, XYZ direction, Guid settingId)
    {
        _graph = graph;
        Direction = direction;
        SettingId = settingId;
    }

    /// <summary>
    /// Finds all elements adjacent to the specified element in the graph.
    /// </summary>
    /// <param name="element">The element for which to find adjacent elements.</param>
    /// <returns>A list of <see cref="DimensionGraphEdge"/> connecting the specified element to its adjacent elements.</returns>
    public IEnumerable<DimensionGraphEdge> FindAdjacentElements(Element element)
    {
        // A throwaway lookup node; it matches stored nodes only because node equality uses the
        // element id, not the instance.
        var node = new DimensionGraphNode(new PointReference(element, new Reference(element)), DimensionGraphNodeNodeType.Element);

        // Check if the graph contains the specified element.
        return _graph.ContainsVertex(node) ? _graph.OutEdges(node) : [];
    }
    
    /// <summary>
    /// Finds the dimensioning reference line of a chain starting from the specified element.
    /// </summary>
    /// <param name="element">The element from which to find adjacent elements and travel the chain or sequence of edges.</param>
    /// <returns>An instance of <see cref="IReference"/> representing the reference.</returns>
    public IReference? FindChainReferenceLine(Element element)
    {
        // Lookup node compared by element id, as in FindAdjacentElements.
        var node = new DimensionGraphNode(new PointReference(element, new Reference(element)), DimensionGraphNodeNodeType.Element);

        // Check if the graph contains the specified element.
        if (!_graph.ContainsVertex(node)) return null;
        
        // Retrieve all outgoing edges from the specified element.
        var outboundEdges = _graph.OutEdges(node).Where(e => e.IsReverseEdge);
        
        // Only the first reverse edge is followed; if an element has more than one, the rest are
        // ignored.
        foreach (var edge in outboundEdges)
        {
            // A ReferenceLine node ends the chain.
            if (edge.Target.Type == DimensionGraphNodeNodeType.ReferenceLine)
            {
                return edge.Target.Reference;
            }
            
           // Recurses through element nodes; a cycle of reverse edges would never end.
           return FindChainReferenceLine(edge.Target.Reference.Element);
        }

        // No reverse edge means the element is not tied to any reference line.
        return null;
    }
}
