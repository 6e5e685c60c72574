/*
 * Builds dimensioning graphs from Revit elements in a view, one graph for each non-empty pairing
 * of a dimension setting, a target-line direction and a kind of source reference. Target
 * references are grids, levels and straight line-located elements from the host model and loaded
 * links; they are gathered once at construction, mapped into host coordinates and projected onto
 * the view plane. Build then pairs them with source references made from the given elements. In
 * normal mode each source gets an edge to its nearest allowed target on each side. In chain mode,
 * candidate element and target edges are reduced to a maximum spanning arborescence from a
 * synthetic root, numbered into paths, made bidirectional and extended at the leaves.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Algorithms;
using RalviNix.SmartAnnotation.Constant;
using RalviNix.SmartAnnotation.ElementDimensionFilter;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Models.ElementReference;
using RalviNix.SmartAnnotation.Models.Graph;
using RalviNix.SmartAnnotation.Services;
using QuikGraph;
using QuikGraph.Graphviz;
using QuikGraph.Graphviz.Dot;
using Grid = Autodesk.Revit.DB.Grid;
using Wall = Autodesk.Revit.DB.Wall;

namespace RalviNix.SmartAnnotation.Managers;



/// <summary>
/// Target references are collected once when the instance is made, so every later Build call reuses
/// them; the chain path counter also lives on the instance.
/// </summary>
internal class DimensioningAdjacencyGraphBuilder
{
    /// <summary>
    /// The view whose up, right and view directions drive every projection, and whose document and
    /// id scope the element collectors.
    /// </summary>
    private Autodesk.Revit.DB.View _view;


    /// <summary>
    /// Plane made from the view in the constructor; GetPointOnView projects origins and end points
    /// onto it.
    /// </summary>
    private ViewPlane _viewPlane;


    /// <summary>
    /// Supplies the settings that Build iterates, and the IsChainDimension flag that picks chain or
    /// normal graphs for all of them.
    /// </summary>
    private SettingTemplateModel _settingTemplate;


    /// <summary>
    /// Distance filters used in BuildNormalDimensioningGraph; a target survives only if every
    /// filter allows it.
    /// </summary>
    private readonly List<IDimensionFilter> _dimensionFilters;


    /// <summary>
    /// Element filters applied in GetSourceReferences; an element must pass all of them.
    /// </summary>
    private readonly List<IElementDimensionFilter> _elementDimensionFilters;

    /// <summary>
    /// Target line references for all settings; Build narrows them by category, while
    /// IsChainValidEdge scans the whole list for crossings.
    /// </summary>
    private IList<ILineReference> _targetReferences;
    private const double _maxChainEdgeLenght = 5;
    /// <summary>
    /// Next chain path id; it is only ever incremented, so ids keep growing across every chain
    /// graph this instance builds and are not reset per Build call.
    /// </summary>
    private int _chainPathNumber = 1;
    /// <summary>
    /// _view and _viewPlane must be assigned before GetTargetReferences runs, because the
    /// collectors and GetPointOnView read them.
    /// </summary>
    public DimensioningAdjacencyGraphBuilder(Autodesk.Revit.DB.View view, SettingTemplateModel settingTemplate)
    {
        _view = view;
        _viewPlane = view.CreatePlane();

        _settingTemplate = settingTemplate;
        _targetReferences = GetTargetReferences(settingTemplate).ToList();

        _elementDimensionFilters = new List<IElementDimensionFilter>()
        {
            new ElementDirectionFilter(_view)
        };

        _dimensionFilters = new List<IDimensionFilter>
            {
                new MinDistanceFilter(_view),
                new MaxDistanceFilter(_view)
        };


    }
    /// <summary>
    /// For each setting, targets of the setting's target category are grouped by projected
    /// direction. Each group is matched first with source line references parallel to it and then
    /// with source point references, and each non-empty match yields one graph tagged with the
    /// group direction and the setting id. A setting with no matching targets or no sources adds
    /// nothing, so the result can be empty.
    /// </summary>
    public IList<DimensioningAdjacencyGraph> Build(IList<Autodesk.Revit.DB.Element> elements)
    {
        IList<DimensioningAdjacencyGraph> result = new List<DimensioningAdjacencyGraph>();
        foreach (var dimensionSetting in _settingTemplate.DimensionSettings)
        {
            var targetReferences = _targetReferences.Where(r => r.Element.Category.ToBuiltInCategory() == dimensionSetting.TargetElementCategory).ToList();
            if (!targetReferences.Any())
                continue;
            var sourceReferences = GetSourceReferences(elements, dimensionSetting).ToList();
            if (!sourceReferences.Any())
                continue;
            // Grouping uses directions projected into the view, so targets whose projected
            // directions the comparer treats as equal share one group.
            var referencesGroupedByDirection = this.GroupByReferencesByDirection(targetReferences);
            foreach (var referencesGroupByLine in referencesGroupedByDirection)
            {
                var groupDirection = referencesGroupByLine.Key;
                var sourceReferencesWithSameDirection = FilterSourceReferencesByDirection(sourceReferences, groupDirection).ToList();
                // The iterator yields two lists, lines first and then points; empty ones are
                // skipped here, so one group produces zero, one or two graphs.
                foreach (var _sourceRefs in sourceReferencesWithSameDirection)
                {
                    if (_sourceRefs.Count() == 0)
                        continue;
                    var graph = _settingTemplate.IsChainDimension ? BuildChainDimensioningGraph(groupDirection, _sourceRefs.ToList(), referencesGroupByLine.Value, dimensionSetting) :
                               BuildNormalDimensioningGraph(groupDirection, dimensionSetting, _sourceRefs.ToList(), referencesGroupByLine.Value);
                    result.Add(new Models.Graph.DimensioningAdjacencyGraph(graph, groupDirection, dimensionSetting.Id));
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Yields exactly two lists. The first holds line references whose view-projected direction is
    /// parallel or antiparallel to targetDirection, tested as |dot| within 1E-3 of 1; a source
    /// along (0,1,0) against a target along (0,-1,0) gives |−1| = 1 and passes. The second holds
    /// the point references.
    /// </summary>
    private IEnumerable<IEnumerable<IReference>> FilterSourceReferencesByDirection(List<IReference> references, XYZ targetDirection)
    {

        var lineReferences = references.OfType<ILineReference>().Where(lineReference => Math.Abs(lineReference.Direction.ProjectDirectionVectorToView(_view).DotProduct(targetDirection)).IsAlmostEqual(1, 1E-3))
                                       .ToList();
        yield return lineReferences;

        // Vertical and horizontal mean parallel to the view's up or right direction; a target
        // direction along neither counts as diagonal.
        bool isVertical = Math.Abs(targetDirection.DotProduct(_view.UpDirection)).IsAlmostEqual(1, 1E-3);
        bool isHorizontal = Math.Abs(targetDirection.DotProduct(_view.RightDirection)).IsAlmostEqual(1, 1E-3);
        bool isTargetDiagonal = !isVertical && !isHorizontal;

        // The predicate ignores the reference itself, so it keeps all point references or none; it
        // keeps none only for a diagonal target in chain mode.
        var pointReferences = references.OfType<IPointReference>().Where(_ => !isTargetDiagonal || !_settingTemplate.IsChainDimension)
                                        .ToList();
        yield return pointReferences;
    }

    /// <summary>
    /// The steps must run in this order. The candidate graph is cut to a tree first, and paths are
    /// numbered while it is still acyclic, because FindAllPaths would recurse forever once reversed
    /// edges exist. Reversed edges come next, so a leaf ends up with exactly one out-edge, and only
    /// then are leaves attached to outer targets.
    /// </summary>
    private QuikGraph.AdjacencyGraph<DimensionGraphNode, DimensionGraphEdge> BuildChainDimensioningGraph(XYZ groupDirection, IList<IReference> sourceElementsWithSameDirection, IList<ILineReference> targetReferences, DimensionSettingModel dimensionSetting)
    {
        (var root, var graph) = BuildChainAdjacencyGraph(sourceElementsWithSameDirection, targetReferences, dimensionSetting, groupDirection);

        // ToDict weights are inverse lengths, so the maximum spanning arborescence rooted at the
        // synthetic root prefers short hops; the zero-length root edges carry the largest weight,
        // double.MaxValue.
        var spanningGraph = ChuLiuEdmondsMaxSpanningTreeAlgorithm.Compute(ToDict(graph), root.Id);
        var spanningtree = new QuikGraph.AdjacencyGraph<DimensionGraphNode, DimensionGraphEdge>();
        // The result maps a parent id to its children. Each pair is mapped back to the original
        // edge object, so later PathId assignments land on the edges of this tree; vertices with
        // no tree edge are left out.
        foreach (var parentVertex in spanningGraph)
        {
            foreach (var child in parentVertex.Value)
            {
                var edge = FindEdgeInGraph(graph, parentVertex.Key, child.Key);
                if (edge != null)
                {
                    spanningtree.AddVertex(edge.Source);
                    spanningtree.AddVertex(edge.Target);
                    spanningtree.AddEdge(edge);
                }
            }
        }


        // Edges are modified in place and the same graph comes back.
        spanningtree = AssignPathNumbers(spanningtree, root);

        ////Reverse All Edge Dimensioning Directions
        var edges = spanningtree.Edges.ToArray();

        // The loop runs over a snapshot array because AddEdge changes the edge set; the
        // ContainsEdge test stops a reverse that is already present from being added again.
        foreach (var edge in edges)
        {
            var reversedEdge = edge.Reverse();
            if (!spanningtree.ContainsEdge(reversedEdge))
                spanningtree.AddEdge(reversedEdge);
        }

        spanningtree = ConnectLeafNodesToTargetReferences(groupDirection, spanningtree, targetReferences);

        return spanningtree;
    }



    /// <summary>
    /// Collects every root-to-leaf edge path and gives each path of more than two edges a fresh id
    /// from _chainPathNumber. A path starts with its root-to-target edge, so root→grid→wall1→wall2
    /// (3 edges) gets numbered while root→grid→wall1 (2 edges) keeps its PathId. An edge that lies
    /// on several paths ends up with the id of the last of them.
    /// </summary>
    private QuikGraph.AdjacencyGraph<DimensionGraphNode, DimensionGraphEdge> AssignPathNumbers(QuikGraph.AdjacencyGraph<DimensionGraphNode, DimensionGraphEdge> graph, DimensionGraphNode root)
    {
        var allPaths = new List<List<DimensionGraphEdge>>();
        var childs = graph.OutEdges(root);

        foreach (var child in childs)
            FindAllPaths(graph, child, new List<DimensionGraphEdge>(), allPaths);

        var allpaths = allPaths.Where(p => p.Count > 2);
        foreach (var path in allpaths)
        {
            foreach (var edge in path)
                edge.PathId = _chainPathNumber;
            _chainPathNumber++;
        }

        return graph;
    }

    /// <summary>
    /// Depth-first walk over out-edges, giving each recursive call its own copy of the path so
    /// sibling branches share no list. isRoot stays true only when the edge's target has no
    /// out-edges, and only then is the finished path recorded; the graph must be acyclic.
    /// </summary>
    private void FindAllPaths(QuikGraph.AdjacencyGraph<DimensionGraphNode, DimensionGraphEdge> graph, DimensionGraphEdge inputEdge, List<DimensionGraphEdge> path, List<List<DimensionGraphEdge>> allPaths)
    {
        path.Add(inputEdge);

        bool isRoot = true;
        foreach (var child in graph.OutEdges(inputEdge.Target))
        {
            isRoot = false;
            FindAllPaths(graph, child, new List<DimensionGraphEdge>(path), allPaths);
        }

        if (isRoot)
        {
            allPaths.Add(new List<DimensionGraphEdge>(path));
        }
    }
    /// <summary>
    /// Matches by node Id because the spanning result holds only ids. It scans all edges, takes the
    /// first match and returns null when none matches.
    /// </summary>
    private DimensionGraphEdge FindEdgeInGraph(QuikGraph.AdjacencyGraph<DimensionGraphNode, DimensionGraphEdge> graph, int source, int target)
    {
        return graph.Edges.FirstOrDefault(e => e.Source.Id.Equals(source) && e.Target.Id.Equals(target));
    }
    /// <summary>
    /// Builds the weighted adjacency map the spanning algorithm reads. Every vertex gets an entry
    /// even with no out-edges, and each edge weighs 1/Length: 2 gives 0.5 and 0.25 gives 4, so
    /// shorter edges weigh more. A zero length maps to double.MaxValue instead of dividing by zero,
    /// and a second edge between the same pair overwrites the first.
    /// </summary>
    private Dictionary<int, Dictionary<int, double>> ToDict(QuikGraph.AdjacencyGraph<DimensionGraphNode, DimensionGraphEdge> graph)
    {
        var result = new Dictionary<int, Dictionary<int, double>>();

        foreach (var vertex in graph.Vertices)
            result[vertex.Id] = new Dictionary<int, double>();

        foreach (var edge in graph.Edges)
        {
            result[edge.Source.Id][edge.Target.Id] = edge.Length == 0 ? Double.MaxValue : 1 / edge.Length;
        }
        return result;
    }

    /// <summary>
    /// Extends each chain end to the nearest target line beyond it. An element vertex with exactly
    /// one out-edge is a leaf, because after the reversal step an inner element has an edge back to
    /// its parent plus one to each child. The new edge copies the leaf edge's Direction and PathId,
    /// so it joins the same chain.
    /// </summary>
    private AdjacencyGraph<DimensionGraphNode, DimensionGraphEdge> ConnectLeafNodesToTargetReferences(
        XYZ groupDirection, AdjacencyGraph<DimensionGraphNode, DimensionGraphEdge> adjacencyGraph, IList<ILineReference> targetReferences)
    {
        var referenceToNodeMap = new Dictionary<IReference, DimensionGraphNode>();

        foreach (var vertex in adjacencyGraph.Vertices)
        {
            // Root and reference-line vertices are never extended.
            if (vertex.Type != DimensionGraphNodeNodeType.Element)
                continue;

            var edges = adjacencyGraph.OutEdges(vertex);
            if (edges.Count() != 1)
                continue;

            var edge = edges.First();
            // Both edge orientations are handled, so the vertex's own origin is always
            // sourceRefPoint and its neighbour's origin is targetRefPoint.
            var sourceRefPoint = edge.Source.Equals(vertex) ? edge.Source.Reference.Origin : edge.Target.Reference.Origin;
            var targetRefPoint = edge.Source.Equals(vertex) ? edge.Target.Reference.Origin : edge.Source.Reference.Origin;

            // The sign tells which side of the leaf its neighbour lies on along the edge
            // direction.
            var direction = (sourceRefPoint - targetRefPoint).Normalize().DotProduct(edge.Direction);

            // Keeps targets on the side opposite the neighbour. With Direction (1,0,0), a
            // neighbour at x=0 and a leaf at x=3 give direction +1. A target at x=5 gives (3−5)·1
            // = −2, a negative product, and is kept; a target at x=−1 gives 4, a positive product,
            // and is dropped.
            var referencesInDirection = targetReferences.Where(r => (sourceRefPoint - r.Origin).DotProduct(edge.Direction) * direction < 0).ToList();

            var (nearestRef, distance) = FindNearestRefLine(vertex.Reference, referencesInDirection);


            // When no target lies beyond the tolerance, the leaf stays as it is.
            if (nearestRef == null)
                continue;
            var sourceRef = vertex.Reference;
            // Nodes for these extensions are looked up in a map local to this call, so a reference
            // reached from several leaves reuses one node.
            if (!referenceToNodeMap.TryGetValue(vertex.Reference, out DimensionGraphNode sourceRefNode))
            {
                sourceRefNode = new DimensionGraphNode(vertex.Reference, DimensionGraphNodeNodeType.Element);
                adjacencyGraph.AddVertex(sourceRefNode);
                referenceToNodeMap[vertex.Reference] = sourceRefNode;
            }

            if (!referenceToNodeMap.TryGetValue(nearestRef, out DimensionGraphNode targetRefNode))
            {
                targetRefNode = new DimensionGraphNode(nearestRef, DimensionGraphNodeNodeType.ReferenceLine);
                adjacencyGraph.AddVertex(targetRefNode);
                referenceToNodeMap[nearestRef] = targetRefNode;
            }

            var newEdge = new DimensionGraphEdge
            {
                Source = sourceRefNode,
                Target = targetRefNode,
                Length = distance,
                Direction = edge.Direction,
                PathId = edge.PathId
            };
            adjacencyGraph.AddVerticesAndEdge(newEdge);
        }
        return adjacencyGraph;
    }
    /// <summary>
    /// Builds the candidate graph for chain mode. It has a root with a zero-length edge to every
    /// target line, one node per distinct source reference, and forward edges between ordered nodes
    /// that pass IsChainValidEdge. The root is returned with the graph so the caller can root the
    /// spanning tree there.
    /// </summary>
    private (DimensionGraphNode, AdjacencyGraph<DimensionGraphNode, DimensionGraphEdge>) BuildChainAdjacencyGraph(IList<IReference> sourceElements, IList<ILineReference> targetReferences, DimensionSettingModel dimensionSetting, XYZ groupDirection)
    {
        var adjacencyGraph = new AdjacencyGraph<DimensionGraphNode, DimensionGraphEdge>();
        var referenceToNodeMap = new Dictionary<IReference, DimensionGraphNode>();

        // Add root node
        var root = new DimensionGraphNode(null, DimensionGraphNodeNodeType.Root);
        adjacencyGraph.AddVertex(root);

        // Add target reference nodes and connect to root
        foreach (var targetRef in targetReferences)
        {
            if (!referenceToNodeMap.TryGetValue(targetRef, out DimensionGraphNode targetNode))
            {
                targetNode = new DimensionGraphNode(targetRef, DimensionGraphNodeNodeType.ReferenceLine);
                adjacencyGraph.AddVertex(targetNode);
                referenceToNodeMap[targetRef] = targetNode;
            }

            // Length 0 makes ToDict give this edge double.MaxValue, the highest weight, so the
            // spanning step favours hanging each target straight from the root.
            var rootEdge = new DimensionGraphEdge
            {
                Source = root,
                Target = targetNode,
                Length = 0.0,
                Direction = XYZ.BasisX
            };
            adjacencyGraph.AddEdge(rootEdge);
        }

        // Add source element nodes
        foreach (var elementReference in sourceElements)
        {
            // A source that is already a key in the map gets no second node.
            if (!referenceToNodeMap.ContainsKey(elementReference))
            {
                var sourceNode = new DimensionGraphNode(elementReference, DimensionGraphNodeNodeType.Element);
                adjacencyGraph.AddVertex(sourceNode);
                referenceToNodeMap[elementReference] = sourceNode;
            }

        }
        // This axis is perpendicular in the view to the group direction; parallel references are
        // spaced along it and chain dimensions are measured along it.
        XYZ edgeDirection = groupDirection.CrossProduct(_view.ViewDirection).CorrectDirectionVector();


        // Sorting all non-root nodes along edgeDirection puts them in spatial order. The list is
        // never empty, because Build only reaches this with a non-empty target group.
        var else_sourceRefs = adjacencyGraph.Vertices.Where(v => !v.Equals(root)).OrderBy(v => v.Reference.Origin.DotProduct(edgeDirection)).ToList();
        // If the first node is not a reference line, the order is flipped so the chain starts from
        // the other end; edges then run away from that end.
        if (else_sourceRefs[0].Type != DimensionGraphNodeNodeType.ReferenceLine)
            else_sourceRefs.Reverse();

        // Each pair with i < j gets at most one edge, from i to j. Edges therefore only point
        // forward in list order and the graph stays acyclic, which the spanning and path steps
        // rely on.
        for (int i = 0; i < else_sourceRefs.Count; i++)
        {


            for (int j = i + 1; j < else_sourceRefs.Count; j++)
            {
                var sourceNode = else_sourceRefs[i];
                var targetNode = else_sourceRefs[j];
                if (!IsChainValidEdge(sourceNode, targetNode, dimensionSetting, groupDirection))
                    continue;
                var edge = new DimensionGraphEdge
                {
                    Source = sourceNode,
                    Target = targetNode,
                    Length = Math.Abs((sourceNode.Reference.Origin - targetNode.Reference.Origin).DotProduct(edgeDirection)),
                    Direction = edgeDirection
                };
                adjacencyGraph.AddEdge(edge);
            }
        }
        return (root, adjacencyGraph);
    }

    /// <summary>
    /// Decides whether two nodes may be adjacent in a chain. Two reference lines never connect, and
    /// pairs no further apart than ShortCurveTolerance along the spacing axis are rejected. Beyond
    /// that, a pair involving a reference line passes, while two elements must pass further checks
    /// that depend on their kinds.
    /// </summary>
    private bool IsChainValidEdge(DimensionGraphNode sourceNode, DimensionGraphNode targetNode, DimensionSettingModel dimensionSetting, XYZ groupDirection)
    {
        if (sourceNode.Type == DimensionGraphNodeNodeType.ReferenceLine && targetNode.Type == DimensionGraphNodeNodeType.ReferenceLine)
            return false;
        var groupDirectionClone = groupDirection;
        // This axis is not corrected like the caller's, but only absolute projections on it are
        // used, so its sign does not matter.
        var edgeDirection = groupDirectionClone.CrossProduct(_view.ViewDirection);
        var lineTo = sourceNode.Reference.Origin - targetNode.Reference.Origin;
        var projectVector = lineTo.DotProduct(edgeDirection);
        var distance = Math.Abs(projectVector);
        if (distance <= RevitApplication.ShortCurveTolerance)
            return false;

        bool areBothElements = sourceNode.Type == DimensionGraphNodeNodeType.Element && targetNode.Type == DimensionGraphNodeNodeType.Element;
        if (!areBothElements)
            return true;
        // Two line elements must be parallel (|dot| ≈ 1 at the default IsAlmostEqual tolerance)
        // and no more than 5 apart by DistanceTo.
        if (sourceNode.Reference is LineReference sourceRef && targetNode.Reference is LineReference targetRef)
        {
            if (!Math.Abs(sourceRef.Direction.DotProduct(targetRef.Direction)).IsAlmostEqual(1))
                return false;

            if (sourceNode.Reference.DistanceTo(targetNode.Reference, _view) > 5)
                return false;
        }

        // Only the source's kind is tested here; the target may be a point element or a line
        // element.
        if (sourceNode.Reference is PointReference)
        {
            var sourceElementLength = MeasureElement(sourceNode.Reference.Element, groupDirection);
            // The sideways offset along the group direction must not exceed the source's extent in
            // that direction; an extent of 2 allows an offset of 1.5 but rejects 2.5.
            if (Math.Abs(lineTo.DotProduct(groupDirection)) > sourceElementLength)
                return false;

            if (Math.Abs(lineTo.DotProduct(edgeDirection)) > 10)
                return false;
            //Intersection Detection
            var sourceElementLength02 = MeasureElement(sourceNode.Reference.Element, edgeDirection);
            var targetElementLength = MeasureElement(targetNode.Reference.Element, edgeDirection);

            // The spacing must exceed the average of the two extents along the spacing axis, so
            // elements whose boxes would overlap are not chained; extents 1 and 0.6 average 0.8,
            // so a spacing of 0.7 is rejected.
            if (distance <= (sourceElementLength02 + targetElementLength) / 2)
                return false;



            // The straight segment between the two origins must not cross any target line
            // perpendicular to the group direction, checked against every target of this builder,
            // not only this group's.
            var lineA = Line.CreateBound(sourceNode.Reference.Origin, targetNode.Reference.Origin);
            foreach (var refLine in _targetReferences)
            {
                var refLineDirectionDotGroupDirection = refLine.Direction.DotProduct(groupDirection);
                if (!refLineDirectionDotGroupDirection.IsAlmostEqual(0, 1E-3))
                    continue;
                // Lines this short are skipped before Line.CreateBound, which does not accept
                // curves within ShortCurveTolerance.
                if (refLine.Points[0].DistanceTo(refLine.Points[1]) <= RevitApplication.ShortCurveTolerance)
                    continue;

                var lineB = Line.CreateBound(refLine.Points[0], refLine.Points[1]);
                var resultIntersection = lineA.IntersectWith(lineB, out var intersectionPoints);
                // An overlap with at least one intersection point vetoes the edge.
                if (resultIntersection == SetComparisonResult.Overlap && intersectionPoints.Count > 0)
                    return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Measures the element's view bounding box along direction as the gap between the projections
    /// of its Min and Max corners; Min (0,0,0), Max (2,1,0) and direction (1,0,0) give 2. It
    /// returns 0 when the element has no box in the view, and then any sideways offset fails the
    /// group-direction check.
    /// </summary>
    private double MeasureElement(Autodesk.Revit.DB.Element element, XYZ direction)
    {
        var boundingBox = element.get_BoundingBox(_view);
        if (boundingBox == null)
            return 0;
        var minProjection = boundingBox.Min.DotProduct(direction);
        var maxProjection = boundingBox.Max.DotProduct(direction);
        return Math.Abs(maxProjection - minProjection);
    }

    /// <summary>
    /// Builds a graph where each source reference gets at most one edge per side (Above and Below)
    /// to the nearest target line that every distance filter allows. Edges run from element nodes
    /// to reference-line nodes, and a target nearest to several sources is shared through
    /// referenceToNodeMap.
    /// </summary>
    private QuikGraph.AdjacencyGraph<DimensionGraphNode, DimensionGraphEdge> BuildNormalDimensioningGraph(XYZ groupDirection, DimensionSettingModel dimensionSetting, IList<IReference> sourceReferences, IList<ILineReference> targetReferences)
    {
        var graph = new QuikGraph.AdjacencyGraph<DimensionGraphNode, DimensionGraphEdge>();
        // dimensionLineDirection is perpendicular to the targets within the view; crossing back
        // with the view direction gives dimensionDirection, an axis along the group direction that
        // the filters receive.
        var dimensionLineDirection = groupDirection.CrossProduct(_view.ViewDirection).CorrectDirectionVector();
        var dimensionDirection = _view.ViewDirection.CrossProduct(dimensionLineDirection);

        var referenceToNodeMap = new Dictionary<IReference, DimensionGraphNode>();
        foreach (var sourceReference in sourceReferences)
        {
            // Targets are split by their side of the source, so the nearest one is found
            // separately for each side.
            var referenceSetsGroupedByTargetLocation = targetReferences.GroupBy(targetRef => CalculateTargetLocation(sourceReference, targetRef, dimensionLineDirection)
                                                                                            );
            foreach (var referenceSet in referenceSetsGroupedByTargetLocation)
            {
                var targetReferenceLines = referenceSet.Where(r => _dimensionFilters.TrueForAll(x => x.AllowElement(sourceReference, r, referenceSet.Key, dimensionSetting, dimensionDirection)));
                var (nearestRef, distance) = FindNearestRefLine(sourceReference, targetReferenceLines);


                // A side with no allowed target beyond the tolerance adds nothing, and the source
                // node is created only once some side yields an edge.
                if (nearestRef == null)
                    continue;

                if (!referenceToNodeMap.TryGetValue(sourceReference, out DimensionGraphNode sourceRefNode))
                {
                    sourceRefNode = new DimensionGraphNode(sourceReference, DimensionGraphNodeNodeType.Element);
                    graph.AddVertex(sourceRefNode);
                    referenceToNodeMap[sourceReference] = sourceRefNode;
                }

                if (!referenceToNodeMap.TryGetValue(nearestRef, out DimensionGraphNode targetRefNode))
                {
                    targetRefNode = new DimensionGraphNode(nearestRef, DimensionGraphNodeNodeType.ReferenceLine);
                    graph.AddVertex(targetRefNode);
                    referenceToNodeMap[nearestRef] = targetRefNode;
                }

                var edge = new DimensionGraphEdge
                {
                    Source = sourceRefNode,
                    Target = targetRefNode,
                    Length = distance,
                    Direction = dimensionLineDirection
                };
                graph.AddVerticesAndEdge(edge);
            }
        }
        return graph;
    }

    /// <summary>
    /// Gives the target's side of the source along dimensionLineDirection. With direction (0,1,0)
    /// and a source at y=2, a target at y=5 gives 3 and is Above, while one at y=1 gives −1 and is
    /// Below; a target level with the source counts as Above.
    /// </summary>
    private ReferenceLocation CalculateTargetLocation(IReference sourceReference, ILineReference targetRef, XYZ dimensionLineDirection)
    {
        return (targetRef.Origin - sourceReference.Origin).DotProduct(dimensionLineDirection) >= 0 ? ReferenceLocation.Above : ReferenceLocation.Below;
    }


    /// <summary>
    /// This method is not called in this class. For a face reference, a Below face maps to Below
    /// and anything else to Above, and the placement setting is ignored.
    /// </summary>
    private ReferenceLocation CalculateSettingTargetLocation(IReference sourceReference, DimensionPlacement dimensionPlacement)
    {
        if (sourceReference is FaceReference faceReference)
            return faceReference.FaceType == FaceType.Below ? ReferenceLocation.Below : ReferenceLocation.Above;
        else if (dimensionPlacement == DimensionPlacement.Upper)
            return ReferenceLocation.Above;
        else if (dimensionPlacement == DimensionPlacement.Lower)
            return ReferenceLocation.Below;
        else
            return ReferenceLocation.Below | ReferenceLocation.Above;
    }

    /// <summary>
    /// Scans linearly for the smallest DistanceTo in the view, ignoring distances at or below
    /// ShortCurveTolerance so a coincident line is never chosen. Ties keep the earlier candidate,
    /// and no candidate returns (null, double.MaxValue).
    /// </summary>
    private (IReference, double) FindNearestRefLine(IReference sourceReference, IEnumerable<IReference> targetReferences)
    {
        IReference nearestReference = null;
        double minDistance = double.MaxValue;

        foreach (var reference in targetReferences)
        {
            var distance = sourceReference.DistanceTo(reference, _view);
            if (distance < minDistance && distance > RevitApplication.ShortCurveTolerance)
            {
                nearestReference = reference;
                minDistance = distance;
            }
        }
        return (nearestReference, minDistance);
    }

    /// <summary>
    /// Lazily turns qualifying elements into references. An element qualifies when it passes every
    /// element filter, matches the source category and, if SelectedElementTypes is set, has a
    /// listed type id; a null type list admits every type. Build materializes the sequence once per
    /// setting.
    /// </summary>
    private IEnumerable<IReference> GetSourceReferences(IList<Autodesk.Revit.DB.Element> elements, DimensionSettingModel dimensionSetting)
    {
        var filteredElements = elements.Where(element => _elementDimensionFilters.TrueForAll(x => x.AllowElement(element, dimensionSetting)))
                                       .Where(element => dimensionSetting.SourceElementCategory == element.Category.ToBuiltInCategory())
                                       .Where(element => dimensionSetting.SelectedElementTypes?.Contains(element.GetTypeId().GetIDValue()) ?? true);
        foreach (var element in filteredElements)
        {
            // A straight location line becomes a line reference unless it runs along the view
            // direction (|dot| within 1E-3 of 1); such lines, and every other location, fall
            // through to a point reference.
            if (element.Location is LocationCurve locationCurve && locationCurve.Curve is Line line && !Math.Abs(line.Direction.DotProduct(_view.ViewDirection)).IsAlmostEqual(1, 1E-3))
            {
                yield return new LineReference(element, new Reference(element), null)
                {
                    Direction = line.Direction.CorrectDirectionVector(),
                    Origin = GetPointOnView(line.GetEndPoint(0)),
                    Points = new List<XYZ>() { line.GetEndPoint(0), GetPointOnView(line.GetEndPoint(1)) },
                    Type = ElementReferenceType.CenterLine
                };
                // continue stops a line element from also producing a point reference.
                continue;
            }
            yield return new PointReference(element, new Reference(element), null)
            {
                Origin = GetPointOnView(element.GetElementLocationPoint()),
                Type = ElementReferenceType.ObjectCenter
            };
        }
    }
    /// <summary>
    /// Buckets references by a direction key using DirectionEqualityComparer. Line references use
    /// their direction projected into the view, and any other reference uses the view direction as
    /// its key. The first reference with a new key fixes the key stored for that group.
    /// </summary>
    private Dictionary<XYZ, IList<T>> GroupByReferencesByDirection<T>(IEnumerable<T> references) where T : IReference
    {
        var result = new Dictionary<XYZ, IList<T>>(new DirectionEqualityComparer());
        foreach (var reference in references)
        {
            XYZ key;
            if (reference is LineReference lineReference)
                key = lineReference.Direction.ProjectDirectionVectorToView(_view);
            else
                key = _view.ViewDirection; //View Direction
            if (!result.ContainsKey(key))
            {
                result[key] = new List<T>();
            }

            result[key].Add(reference);
        }
        return result;
    }

    /// <summary>
    /// Host-model and loaded-link candidates are merged with Union, which drops duplicates by
    /// LinkElement equality, and are then converted to line references.
    /// </summary>
    private IEnumerable<ILineReference> GetTargetReferences(SettingTemplateModel settingTemplate)
    {
        var projectTargetReferences = GetProjectTargetReferences(settingTemplate).ToList();
        var linkedTargetReferences = GetLinkedTargetReference(settingTemplate);

        var targetReferences = projectTargetReferences.Union(linkedTargetReferences).ToList();
        return GetReferenceFromElements(targetReferences);
    }

    private IEnumerable<LinkElement> GetProjectTargetReferences(SettingTemplateModel settingTemplate)
    {
        // Takes only the categories of settings hosted on host-model elements, and collects only
        // elements visible in _view.
        var builtInCategories = settingTemplate.DimensionSettings.Where(x => x.TargetReferenceHostType == AnnotationHostType.Element).Select(t => t.TargetElementCategory).Distinct().ToArray();
        var elements = new FilteredElementCollector(_view.Document, _view.Id).OfCategories(builtInCategories).ToElements().Select(x => new LinkElement(x));
        return elements;
    }

    private IEnumerable<LinkElement> GetLinkedTargetReference(SettingTemplateModel settingTemplate)
    {
        var linkElements = new List<LinkElement>();
        var builtInCategories = settingTemplate.DimensionSettings.Where(x => x.TargetReferenceHostType == AnnotationHostType.LinkElement).Select(t => t.TargetElementCategory).Distinct().ToArray();
        // With no link-hosted settings the link scan is skipped and an empty list comes back.
        if (builtInCategories.Length != 0)
        {
            var revitLinkInstances = new FilteredElementCollector(_view.Document, _view.Id).WhereElementIsNotElementType().OfClass(typeof(RevitLinkInstance)).Cast<RevitLinkInstance>().ToList();
            var linkDocumentIds = new List<ElementId>();
            foreach (var revitLink in revitLinkInstances)
            {
                // Only link instances whose type is a loaded RevitLinkType are searched.
                if (_view.Document.GetElement(revitLink.GetTypeId()) is RevitLinkType linkType && linkType.GetLinkedFileStatus() == LinkedFileStatus.Loaded)
                {
                    linkDocumentIds.Add(revitLink.Id);
                }
            }
            foreach (var linkedInstanceId in linkDocumentIds)
            {
                // This collector overload searches the linked document for elements visible in the
                // host view through that link instance; each result keeps the instance id so its
                // transform can be applied later.
                linkElements.AddRange(new FilteredElementCollector(_view.Document, _view.Id, linkedInstanceId).OfCategories(builtInCategories).ToElements().Select(x => new LinkElement(x, linkedInstanceId)).ToList());
            }
        }
        return linkElements;
    }


    /// <summary>
    /// Converts grids, levels and straight line-located elements into line references, and yields
    /// nothing for any other element. Linked elements are mapped into host coordinates with their
    /// link instance's total transform while host elements use Identity; origins and points are
    /// then projected onto the view plane.
    /// </summary>
    private IEnumerable<ILineReference> GetReferenceFromElements(List<LinkElement> linkElements)
    {
        foreach (var linkElement in linkElements)
        {
            var element = linkElement.Element;
            RevitLinkInstance revitLinkInstance = null;
            Transform transform = Transform.Identity;
            if (linkElement.Id.LinkInstanceId != ElementId.InvalidElementId)
            {
                revitLinkInstance = (_view.Document.GetElement(linkElement.Id.LinkInstanceId)) as RevitLinkInstance;
                transform = revitLinkInstance.GetTotalTransform();

            }


            if (element is Grid grid)
            {

                var line = grid.GetGridLineInView(_view);
                // A grid without a line in this view is skipped; levels are handled the same way
                // below.
                if (line == null)
                    continue;
                var lineDirection = transform.OfVector(line.Direction);
                var start = transform.OfPoint(line.GetEndPoint(0));
                var end = transform.OfPoint(line.GetEndPoint(1));
                yield return new GridLineReference(element, new Reference(element), revitLinkInstance)
                {
                    Direction = lineDirection.CorrectDirectionVector(),
                    Origin = GetPointOnView(start),
                    Points = new List<XYZ>()
                            {
                                GetPointOnView(start),
                                GetPointOnView(end)
                            },
                    Type = ElementReferenceType.CenterLine
                };
                continue;
            }
            if (element is Level viewLevel)
            {
                var line = viewLevel.GetLevelLineInView(_view);
                if (line == null)
                    continue;
                var lineDirection = transform.OfVector(line.Direction);
                var start = transform.OfPoint(line.GetEndPoint(0));
                var end = transform.OfPoint(line.GetEndPoint(1));

                yield return new LevelLineReference(element, new Reference(element), revitLinkInstance)
                {
                    Direction = lineDirection.CorrectDirectionVector(),
                    Origin = GetPointOnView(start),
                    Points = new List<XYZ>()
                            {
                                GetPointOnView(start),
                                GetPointOnView(end)
                            },
                    Type = ElementReferenceType.CenterLine
                };
                continue;
            }
            if (element.Location is LocationCurve locationCurve && locationCurve.Curve is Line line1)
            {
                // A wall whose location line runs along the view direction would project to a
                // single point, so a line across its thickness is used instead; other elements
                // with such lines keep them.
                if (Math.Abs(line1.Direction.DotProduct(_view.ViewDirection)).IsAlmostEqual(1, 1E-3) && element is Wall wallElement)
                    line1 = GetLineForVerticalWall(wallElement);

                var lineDirection = transform.OfVector(line1.Direction);
                var start = transform.OfPoint(line1.GetEndPoint(0));
                var end = transform.OfPoint(line1.GetEndPoint(1));
                yield return new LineReference(element, new Reference(element), revitLinkInstance)
                {
                    Direction = lineDirection.CorrectDirectionVector(),
                    Origin = GetPointOnView(start),
                    Points = new List<XYZ>() { GetPointOnView(start), GetPointOnView(end) },
                    Type = ElementReferenceType.CenterLine
                };

            }
        }
    }

    /// <summary>
    /// Builds a line across the wall. It starts at the location curve's start, shifted along the
    /// normal by the base offset divided by cos(top angle), and its length is the width divided by
    /// cos(top angle). A width of 0.5 with angle 0 gives length 0.5, and an angle of π/3 (cos 0.5)
    /// gives 1; a missing parameter counts as 0.
    /// </summary>
    private Line GetLineForVerticalWall(Wall wall)
    {
        var offsetParameter = wall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET);
        double offset = offsetParameter != null ? offsetParameter.AsDouble() : 0;
        var widthParameter = wall.get_Parameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM);
        double width = widthParameter != null ? widthParameter.AsDouble() : 0;
        var wallAngleParam = wall.get_Parameter(BuiltInParameter.WALL_TOP_ANGLE);
        double wallAngle = wallAngleParam != null ? wallAngleParam.AsDouble() : 0;
        double distance = width / Math.Cos(wallAngle);

        var curve = (wall.Location as LocationCurve).Curve;
        var wallDirection = (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();
        // The cross product of the wall's run and its Orientation is perpendicular to both.
        var normalDirection = wallDirection.CrossProduct(wall.Orientation).Normalize();
        var location = curve.GetEndPoint(0) + normalDirection * (offset / Math.Cos(wallAngle));
        return Line.CreateBound(location, location + normalDirection * distance);

    }

    /// <summary>
    /// Projects onto _viewPlane, so the origins used in distances and orderings all lie in one
    /// plane.
    /// </summary>
    private XYZ GetPointOnView(XYZ point)
    {
        return _viewPlane.ProjectOnto(point);
    }

    private string DrawGraph(IEdgeListGraph<DimensionGraphNode, DimensionGraphEdge> graph)
    {
        var graphvizAlgorithm = graph.ToGraphviz(algo =>
        {
            algo.FormatVertex += (sender, args) =>
            {
                if (args.Vertex.Reference == null)
                    args.VertexFormat.Label = "ROOT";
                else if (args.Vertex.Reference.Element is Grid grid)
                {
                    args.VertexFormat.Label = grid.Name;
                    args.VertexFormat.FillColor = GraphvizColor.Red;
                }
                else
                    args.VertexFormat.Label = args.Vertex.Reference.Element.Category.Name + "_" + args.Vertex.Id.ToString();

            };

            algo.FormatEdge += (sender, args) =>
            {
                args.EdgeFormat.Label.Value = $"{args.Edge.PathId}-{Math.Round(args.Edge.Length, 3)}m";
            };
        });
        return graphvizAlgorithm;
    }



}
