/*
 * Turns a selection of connected elements into a directed graph for annotation. First it builds an
 * undirected graph from the connector links between selected elements. Then it adds edges between
 * unconnected connectors that lie almost on top of each other when projected onto the view plane.
 * Finally it walks each connected component depth-first and orients every edge away from a chosen
 * start vertex. Node direction and rotation are computed once per element id and cached while the
 * undirected graph is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Managers;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Models.Graph;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities.Utility;
using RalviNix.SmartAnnotation.Repositories;
using RalviNix.SmartAnnotation.Views;
using KdTree;
using QuikGraph;

namespace RalviNix.SmartAnnotation.Services;

internal class ElementGraphService : IElementGraphService
{
    private readonly Document _document;
    private readonly View _view;
    /// <summary>
    /// Categories a connected neighbour must belong to before an edge to it is created; the
    /// selected element itself is not checked.
    /// </summary>
    private readonly List<BuiltInCategory> _mechanicalElementsCategories;
    private readonly AlignmentCalculator _alignmentCalculator;
    private readonly IActionProgressHandler? _progressHandler;
    
    /// <summary>
    /// Minimum distance between two connectors to connect them.
    /// </summary>
    private const double MinDistanceToConnectElements = 0.05;

    public ElementGraphService(Document document, View view, IActionProgressHandler? progressHandler = null)
    {
        _document = document;
        _view = view;
        _progressHandler = progressHandler;

        _mechanicalElementsCategories = ElementTypeRepository.GetElementsCategories();
        _alignmentCalculator = new AlignmentCalculator(_view, document);
    }

    /// <summary>
    /// Creates a directed graph from selected elements and their connections.
    /// </summary>
    public AdjacencyGraph<IGraphNode, IGraphEdge> BuildGraph(IList<LinkElementId> selectedElements)
    {
        InitProgressHandler(selectedElements.Count);
        
        // Each selected element that resolves to a valid element becomes a vertex, including
        // elements with no connectors.
        var undirectedGraph = BuildGraphFromElementsConnectors(selectedElements);
        // Runs on the undirected graph so that added edges take part in the orientation step
        // below.
        undirectedGraph = FindMissingEdges(undirectedGraph);
        var adjacencyGraph = ConvertToAdjacencyGraph(undirectedGraph);
        return adjacencyGraph;
    }

    private void InitProgressHandler(int count)
    {
        if (_progressHandler == null) return;
        _progressHandler.ActionTitle = Properties.Resources.CollectingDataFromSelectedLines;
        _progressHandler.TotalStepCount = count;
    }

    /// <summary>
    /// Finds missing undirected edges in the graph, for disconnected nodes which near to other connected nodes.
    /// Usually it will happen for sloped parts
    /// </summary>
    /// <param name="graph">undirected graph</param>
    private UndirectedGraph<IGraphNode, IGraphEdge> FindMissingEdges(UndirectedGraph<IGraphNode, IGraphEdge> graph)
    {
        // Two-dimensional tree keyed by connector position in view coordinates (right, up), so
        // depth along the view direction is ignored.
        var tree = new KdTree<double, MissingConnection>(2, new KdTree.Math.DoubleMath());
        var connectableNodesCandidates = new List<ConnectionCandidate>();

        foreach (var node in graph.Vertices)
        {
            // Only connectors of a valid type that are not connected in the model are candidates;
            // their origin is projected by dot products with the view's right and up directions.
            var detachedConnectors = node.Connectors
                .Where(c => !c.IsConnected)
                .Where(c => Elements.IsValidConnectorType(c.ConnectorType))
                .Select(c => new DetachedConnector(c, [_view.RightDirection.DotProduct(c.Origin), _view.UpDirection.DotProduct(c.Origin)]))
                .ToArray();

            // Nodes with no free connector are neither indexed nor searched from.
            if (!detachedConnectors.Any()) continue;

            connectableNodesCandidates.Add(new ConnectionCandidate(node, detachedConnectors));
            
            foreach (var detachedConnector in detachedConnectors)
                tree.Add(detachedConnector.Location, new MissingConnection(node, detachedConnector.Connector));
        } 

        foreach (var node in connectableNodesCandidates)
        {
            foreach (var connector in node.DetachedConnectors)
            {
                // The query point is itself in the tree, so one of the three results is normally
                // this connector's own node and gets skipped below.
                var nearestConnectors = tree.GetNearestNeighbours(connector.Location, 3);

                foreach (var nearestConnector in nearestConnectors)
                {
                    if (nearestConnector.Value.Node.Equals(node.Node))
                        continue;
                    
                    // A connector only pairs with one of the same domain.
                    if (connector.Connector.Domain != nearestConnector.Value.Connector.Domain)
                        continue;
                    
                    // Stops the second connector of a pair from adding a duplicate edge after the
                    // first has already linked the two nodes.
                    if (graph.TryGetEdge(nearestConnector.Value.Node, node.Node, out _))
                        continue;

                    // For example, points (0, 0) and (0.03, 0.04) are exactly 0.05 apart, which is
                    // not strictly less than the limit, so they are not joined.
                    if (IsCloseEnough(connector.Location, nearestConnector.Point))
                    {
                        var edge = new ElementGraphEdge(node.Node, nearestConnector.Value.Node) { ConnectorSize = Elements.GetConnectorSize(connector.Connector) };
                        graph.AddEdge(edge);
                        // At most one missing edge is added per free connector: the first close
                        // enough neighbour in result order.
                        break;
                    }
                }
            }
        }

        return graph;
    }
    
    /// <summary>
    /// Checks if distance between two xy points is less than MinDistanceToConnectElements
    /// </summary>
    private bool IsCloseEnough(double[] p1, double[] p2) => 
        new XYZ(p1[0], p1[1], 0).DistanceTo(new XYZ(p2[0], p2[1], 0)) < MinDistanceToConnectElements;

    /// <summary>
    /// Build directed graph from undirected
    /// </summary>
    private AdjacencyGraph<IGraphNode, IGraphEdge> ConvertToAdjacencyGraph(UndirectedGraph<IGraphNode, IGraphEdge> undirectedGraph)
    {
        var directedGraph = new AdjacencyGraph<IGraphNode, IGraphEdge>();

        var visited = new HashSet<IGraphNode>();

        // Low-degree vertices, such as run ends, come first as traversal roots, then larger
        // connector diameter, then straight-line elements, then lowest id, which makes the start
        // order deterministic.
        var allVertex = undirectedGraph.Vertices
            .OrderBy(undirectedGraph.AdjacentDegree)
            .ThenByDescending(v => v.MaxConnectorDiameter)
            .ThenByDescending(v => v.Element.Location is LocationCurve { Curve: Line })
            .ThenBy(v => v.Element.Id.GetIDValue())
            .ToArray();

        var nextVertex = allVertex.FirstOrDefault(v => !visited.Contains(v));
        
        while (nextVertex != null)
        {
            // Checked once per connected component, not per vertex.
            _progressHandler?.CancellationToken.Token.ThrowIfCancellationRequested();
            
            var stack = new Stack<Tuple<XYZ, IGraphNode>>();
            
            // The root has no incoming edge, so the X axis serves as its reference direction.
            stack.Push(new Tuple<XYZ, IGraphNode>(XYZ.BasisX, nextVertex));
                
            while (stack.Count > 0)
            {
                var (inputEdgeDirection, v) = stack.Pop();

                // A vertex can be pushed several times by different parents; it is expanded only
                // once.
                if (visited.Contains(v)) continue;
                    
                visited.Add(v);
                directedGraph.AddVertex(v);
                    
                // Edges most parallel to the incoming direction come first (1 - |dot| is 0 for
                // parallel and 1 for perpendicular), then wider connectors, then lower target id.
                var adjacentEdges = undirectedGraph.AdjacentEdges(v)
                    .OrderBy(e => 1 - Math.Abs(e.Direction.DotProduct(inputEdgeDirection)))
                    .ThenByDescending(e => e.ConnectorSize.Diameter)
                    .ThenBy(e => e.Target.Element.Id.GetIDValue())
                    .ToArray();

                foreach (var edge in adjacentEdges)
                {
                    var adjacentNode = edge.Source.Equals(v) ? edge.Target : edge.Source;
                    
                    if (visited.Contains(adjacentNode)) continue;
                    
                    directedGraph.AddVertex(adjacentNode);

                    // Both elements of a connected pair add an edge to the undirected graph, so
                    // the same neighbour can appear twice; this keeps a single directed edge.
                    if (directedGraph.ContainsEdge(v, adjacentNode)) continue;
                    
                    var directedEdge = new ElementGraphEdge(v, adjacentNode) { ConnectorSize = edge.ConnectorSize };
                    directedGraph.AddEdge(directedEdge);
                }
                
                // Out-edges are pushed in reverse, so edge 0, the best-aligned one, is popped and
                // followed first, and its direction becomes the next reference.
                for (var i = directedGraph.OutDegree(v); i > 0; i--)
                {
                    var nextEdge = directedGraph.OutEdge(v, i - 1);

                    stack.Push(new Tuple<XYZ, IGraphNode>(nextEdge.Direction, nextEdge.Target));
                }
            }

            nextVertex = allVertex.FirstOrDefault(v => !visited.Contains(v));
        }

        return directedGraph;
    }

    /// <summary>
    /// Build undirected graph from provided element
    /// </summary>
    private UndirectedGraph<IGraphNode, IGraphEdge> BuildGraphFromElementsConnectors(IEnumerable<LinkElementId> selectedElements)
    {
        var graph = new UndirectedGraph<IGraphNode, IGraphEdge>();

        // Removes duplicate ids from the selection and gives the fast membership test used to keep
        // neighbours within the selection.
        var selectedElementsIds = new HashSet<LinkElementId>(selectedElements, new LinkElementIdComparer());

        var nodeById = new Dictionary<LinkElementId, GraphNode>(new LinkElementIdComparer());

        // Direction and rotation caches are keyed by element id alone, so each is computed at most
        // once per id.
        var dirByElem = new Dictionary<ElementId, UV?>();
        var rotationByElem = new Dictionary<ElementId, ElementRotation>();

        // Returns the existing node for an id or creates one and adds it as a vertex, so a
        // neighbour reached from several elements shares one node.
        GraphNode GetNode(LinkElementId id, Element element)
        {
            if (!nodeById.TryGetValue(id, out var n))
            {
                n = new GraphNode(id, element)
                {
                    Direction = GetDir(element),
                    Rotation = GetRot(element)
                };
                nodeById.Add(id, n);
                graph.AddVertex(n);
            }

            return n;
        }

        UV? GetDir(Element e)
        {
            if (!dirByElem.TryGetValue(e.Id, out var uv))
            {
                uv = CalculateDirection(e);
                dirByElem[e.Id] = uv;
            }
            return uv;
        }

        ElementRotation GetRot(Element e)
        {
            if (!rotationByElem.TryGetValue(e.Id, out var rot))
            {
                rot = _alignmentCalculator.CalculateElementAlignment(e);
                rotationByElem[e.Id] = rot;
            }
            return rot;
        }
        
        foreach (var item in selectedElementsIds)
        {
            _progressHandler?.CancellationToken.Token.ThrowIfCancellationRequested();
            _progressHandler?.IncrementProgress(1);

            var el1 = _document.GetLinkElement(item);

            // Ids that do not resolve, or resolve to an invalid element, produce no vertex.
            if (el1 is not { IsValidObject: true })
                continue;

            var node1 = GetNode(item, el1);
            
            var el1Connectors = Elements.GetPhysicalConnectors(el1);

            if (!el1Connectors.Any())
                continue;

            // Connectors are stored only when the element's own turn comes; a node first created
            // as a neighbour gets them later, because neighbours must be in the selection.
            node1.Connectors = el1Connectors;

            // Per element, so an element joined to the same neighbour through several connectors
            // gets one edge to it.
            HashSet<ElementId>? seen = null;

            foreach (var conn in el1Connectors.Where(c => c.IsConnected))
            {
                foreach (Connector conn2 in conn.AllRefs)
                {
                    if (!Elements.IsValidConnectorType(conn2.ConnectorType))
                        continue;

                    if (conn2.Owner is not { } el2)
                        continue;

                    if (el2.Id == el1.Id)
                        continue;

                    seen ??= [];
                    if (!seen.Add(el2.Id))
                        continue;

                    // The neighbour is assumed to be in the same link instance as the current
                    // element, or in the host when the current element is not linked.
                    var el2Id = item.LinkInstanceId != ElementId.InvalidElementId
                        ? new LinkElementId(item.LinkInstanceId, el2.Id)
                        : new LinkElementId(el2.Id);

                    if (!selectedElementsIds.Contains(el2Id))
                        continue;

                    if (!_mechanicalElementsCategories.Contains((BuiltInCategory)el2.Category.Id.GetIDValue()))
                        continue;

                    var node2 = GetNode(el2Id, el2);

                    // The edge size comes from the neighbour's connector.
                    var edge = new ElementGraphEdge(node1, node2) { ConnectorSize = Elements.GetConnectorSize(conn2) };
                    graph.AddEdge(edge);
                }
            }
        }

        return graph;
    }

    
    /// <summary>
    /// Calculates direction of simple line which element represent
    /// </summary>
    private UV? CalculateDirection(Element element)
    {
        // Only elements whose location curve is a straight line get a direction; every other
        // element gets null.
        if (element.Location is LocationCurve { Curve: Line line } )
        {
            var u = _view.RightDirection.DotProduct(line.Direction);
            var v = _view.UpDirection.DotProduct(line.Direction);

            var uv = new UV(u, v);

            // A line along the view direction, such as a vertical run in a plan view, projects to
            // about (0, 0) and gets null; any other direction is normalised to unit length.
            return uv.IsAlmostEqualTo(UV.Zero, 0.001) ? null : uv.Normalize();
        }

        return null;
    }

    /// <summary>
    /// Value stored in the tree so that a found point leads back to its node and connector.
    /// </summary>
    private record MissingConnection(IGraphNode Node, Connector Connector);

    private record DetachedConnector(Connector Connector, double[] Location);

    private record ConnectionCandidate(IGraphNode Node, IList<DetachedConnector> DetachedConnectors);
}
