/*
 * Supplies dimension references for walls: the center line, edge-derived face lines parallel to
 * it, and the interior and exterior side faces. Each is a LineReference whose direction, origin
 * and tessellated points come from a straight line, so a wall whose location curve is not a Line
 * gives no center line and no aligned edges. The typed GetReferences returns one kind, lazily for
 * face kinds, while the two-argument overload gathers all four into a list. DimensionReferences
 * describes the same four placements for the wall category.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Constant;
using RalviNix.SmartAnnotation.Export;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models.DimensionReference;
using RalviNix.SmartAnnotation.Models.ElementReference;
using System.Linq;

namespace RalviNix.SmartAnnotation.Models.ElementReference;

internal class Wall : IElementReferenceModel
{
    /// <summary>
    /// Expression-bodied, so every read builds a new model; DimensionReferenceModel equality and
    /// hashing use only Id, so these copies still compare equal.
    /// </summary>
    public static IDimensionReferenceModel DimensionReferences => new DimensionReferenceModel()
    {
        Title = BaseElement.Wall.Title,
        Category = BuiltInCategory.OST_Walls,
        Id = Guid.Parse(BaseElement.Wall.Guid),
        Placements = new List<DimensionPlacement>
        {
            DimensionPlacement.CenterLine,
            DimensionPlacement.Face,
            DimensionPlacement.InteriorFace,
            DimensionPlacement.ExteriorFace,
        }
    };

    public BuiltInCategory Category => BuiltInCategory.OST_Walls;

    /// <summary>
    /// The list holds the center line first, then edge faces, then interior faces, then exterior
    /// faces; ToList runs each lazy iterator immediately.
    /// </summary>
    public IEnumerable<IReference> GetReferences(Element element, View view)
    {
        var refs = new List<IReference>();
        //add centerLine
        refs.Add(GetCenterLineReference(element));
        //add face references
        refs.AddRange(GetFacesReferences(element, view).ToList());
        refs.AddRange(GetInteriorFacesReference(element).ToList());
        refs.AddRange(GetExteriorFacesReference(element).ToList());
        return refs;
    }

    /// <summary>
    /// Runs only when enumerated; edges come from a GeometryExporter for the given view, and
    /// aligned edges without a Reference are dropped.
    /// </summary>
    private IEnumerable<IReference> GetFacesReferences(Element element, View view)
    {
        var exporter = new GeometryExporter(view);
        var edges = exporter
            .GetEdges(element)
            .ToList();
        var alignedEdges = GetEdgesAlignedWithCenterLine(element, edges);

        foreach (var edge in alignedEdges.Where(e => e.Reference is not null))
        {
            yield return new LineReference(element, edge.Reference)
            {
                Direction = edge.Direction,
                Origin = edge.Origin,
                Points = edge.Tessellate(),
                Type = ElementReferenceType.Face
            };
        }
    }

    /// <summary>
    /// Keeps edges parallel or antiparallel to the center line: a center of (1,0,0) and an edge of
    /// (-1,0,0) give |−1| = 1 and pass, while a 45° edge gives about 0.707 and fails. Returns empty
    /// when the location curve is missing or not a Line.
    /// </summary>
    private static IEnumerable<GeometryLine> GetEdgesAlignedWithCenterLine(
        Element element, List<GeometryLine> edges)
    {
        var curve = (element.Location as LocationCurve)?.Curve;

        if (curve is not Line wallCenterLine) return Enumerable.Empty<GeometryLine>();

        var alignedEdges = new List<GeometryLine>();
        foreach (var g in edges)
        {
            if (Math.Abs(g.Direction.DotProduct(wallCenterLine.Direction)).IsAlmostEqual(1, 0.001))
            {
                alignedEdges.Add(g);
            }
        }
        return alignedEdges;
    }

    /// <summary>
    /// Edge overload of the same test; edges whose curve is not a Line are skipped before the dot
    /// product.
    /// </summary>
    private static IEnumerable<Edge> GetEdgesAlignedWithCenterLine(Element element, List<Edge> edges)
    {
        var curve = (element.Location as LocationCurve)?.Curve;

        if (curve is not Line wallCenterLine) return Enumerable.Empty<Edge>();

        var alignedEdges = new List<Edge>();
        foreach (var g in edges)
        {
            if (g.AsCurve() is not Line l) continue;

            if (Math.Abs(l.Direction.DotProduct(wallCenterLine.Direction)).IsAlmostEqual(1, 0.001))
            {
                alignedEdges.Add(g);
            }
        }
        return alignedEdges;
    }

    /// <summary>
    /// For each side-face reference of the given shell layer, the first straight edge parallel to
    /// the center line supplies direction, origin and points. Faces that don't resolve to a Face,
    /// or have no such edge, are skipped, and the shell layer sets the reference Type.
    /// </summary>
    private IEnumerable<IReference> GetSideFacesReference(Element element, ShellLayerType faceType)
    {
        var wall = element as Autodesk.Revit.DB.Wall;
        var faceReferences = HostObjectUtils.GetSideFaces(wall, faceType);
        foreach (var faceReference in faceReferences)
        {
            if (wall.GetGeometryObjectFromReference(faceReference) is not Face faceGeometry) continue;

            var edges = GetEdges(faceGeometry).ToList();
            var faceEdge = GetEdgesAlignedWithCenterLine(element, edges).FirstOrDefault();
            if (faceEdge?.AsCurve() is not Line faceLine) continue;

            yield return new LineReference(element, faceReference)
            {
                Direction = faceLine.Direction,
                Type = faceType == ShellLayerType.Interior
                    ? ElementReferenceType.InteriorFace
                    : ElementReferenceType.ExteriorFace,
                Origin = faceLine.Origin,
                Points = faceLine.Tessellate()
            };
        }
    }

    /// <summary>
    /// Flattens every edge loop of the face into one sequence, loop by loop.
    /// </summary>
    private IEnumerable<Edge> GetEdges(Face face)
    {
        foreach (EdgeArray edgeArray in face.EdgeLoops)
        {
            foreach (Edge edge in edgeArray)
            {
                yield return edge;
            }
        }
    }

    private IEnumerable<IReference> GetInteriorFacesReference(Element element)
    {
        return GetSideFacesReference(element, ShellLayerType.Interior);
    }

    private IEnumerable<IReference> GetExteriorFacesReference(Element element)
    {
        return GetSideFacesReference(element, ShellLayerType.Exterior);
    }

    /// <summary>
    /// Builds a reference by appending ":0:CENTER_LINE" to the element's stable representation and
    /// parsing it back. Returns null with a logged warning if parsing throws, and null without a
    /// warning when the location is not a straight line.
    /// </summary>
    private ILineReference GetCenterLineReference(Element element)
    {
        var center = (element.Location as LocationCurve)?.Curve as Line;
        if (center is not null)
        {
            var id = new Reference(element).ConvertToStableRepresentation(element.Document)
                      + ":0:CENTER_LINE";
            try
            {
                var newReferenceLine = Reference.ParseFromStableRepresentation(element.Document, id);
                return new LineReference(element, newReferenceLine)
                {
                    Direction = center.Direction,
                    Origin = center.Origin,
                    Points = center.Tessellate(),
                    Type = ElementReferenceType.CenterLine
                };
            }
            catch
            {
                RevitApplication.Logger.Warning($"Error in creating saved center line for Element {element.Id}:{id}");
                return null;
            }

        }

        return null;
    }

    /// <summary>
    /// Dispatches on a single reference type; the center line is wrapped in a one-item list, and
    /// any other type yields an empty sequence.
    /// </summary>
    public IEnumerable<IReference> GetReferences(Element element, View view, ElementReferenceType type)
    {
        if (type == ElementReferenceType.CenterLine)
            return new List<IReference> { GetCenterLineReference(element) };
        if (type == ElementReferenceType.Face)
            return GetFacesReferences(element, view);
        if (type == ElementReferenceType.ExteriorFace)
            return GetExteriorFacesReference(element);
        if (type == ElementReferenceType.InteriorFace)
            return GetInteriorFacesReference(element);

        return Enumerable.Empty<IReference>();
    }
}
