/*
 * Produces dimension references for a cable tray. The centre line comes from a shared
 * linear-element helper. Face references come from the tray's exported edges in the view, each
 * tagged Above or Below the tray axis on screen. GetReferences merges both sets, while the
 * overload that takes a reference type returns only one of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Export;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models.DimensionReference;

namespace RalviNix.SmartAnnotation.Models.ElementReference;

/// <summary>
/// Model class representing a cable tray element.
/// This class is tailored for handling references to cable trays within Revit.
/// </summary>
internal class CableTray : IElementReferenceModel
{
    /// <summary>
    /// Gets the configured dimension references for the filter panel.
    /// </summary>
    public static IDimensionReferenceModel DimensionReferences => new DimensionReferenceModel
    {
        Title = "Cable Tray",
        Category = BuiltInCategory.OST_CableTray,
        Id = Guid.Parse("a06a6264-6c84-4d66-8e1b-a48118c7c25b"),
        Placements = new List<DimensionPlacement> { DimensionPlacement.CenterLine, DimensionPlacement.Face }
    };
    
    public BuiltInCategory Category => BuiltInCategory.OST_CableTray;

    public IEnumerable<IReference> GetReferences(Element element, View view)
    {
        // Union drops items the two sequences share under the references' own equality, so a
        // reference found by both paths is returned once.
        return GetCenterLineReference(element, view).Union(GetFacesReferences(element, view));
    }

    private IEnumerable<IReference> GetFacesReferences(Element element, View view)
    {
        // Only straight trays are handled; a tray with a curved location, a point location or no
        // location yields no face references.
        if (element.Location is not LocationCurve { Curve: Line line }) return [];
        
        var exporter = new GeometryExporter(view);
        var exportedLines = exporter.GetEdges(element).ToList();
       
        if (exportedLines.Count == 0) return [];
        
        var cropInfo = view.GetActiveCropBoundaries();
        var findVector = line.Direction.CorrectDirectionVector();
        // Tray direction in view coordinates, e.g. a tray running along view right gives (1, 0);
        // it is the axis for the Above/Below test further down.
        var finalVector = new UV(line.Direction.DotProduct(view.RightDirection),  line.Direction.DotProduct(view.UpDirection));
        
        finalVector = finalVector.CorrectDirectionVector();

        var referenceLines = new List<IFaceReference>();

        // True when the tray runs toward the viewer, e.g. a vertical tray in a plan view, where
        // its axis shrinks to a point on screen.
        var isYVector = Math.Abs(line.Direction.DotProduct(view.ViewDirection)).IsAlmostEqual(1.0);
        var viewPlane =  view.CreatePlane();
        foreach (var edgeLine in exportedLines)
        {
            var exportedLine = edgeLine.Line;
            var pointOnLine = edgeLine.Project(line.Origin);
            var diffVector = pointOnLine - line.Origin;
            if (isYVector)
            {
                // In this case edges parallel to the axis also point at the viewer and appear as
                // points, so only edges across the tray are kept.
                if (Math.Abs(exportedLine.Direction.DotProduct(line.Direction))
                    .IsAlmostEqual(1.0))
                {
                    continue;
                }
                
                var side = diffVector.IsVectorPositive(view) ? FaceType.Above : FaceType.Below;

                referenceLines.Add(new FaceReference(element, edgeLine.Reference)
                {
                    Direction = exportedLine.Direction.CorrectDirectionVector(view),
                    Origin = exportedLine.Origin,
                    Points = exportedLine.Tessellate().ToList(),
                    Type = ElementReferenceType.Face,
                    FaceType = side
                });
            }
            else
            {
                // Edges pointing at the viewer cannot serve as lines in this view; the next check
                // then keeps only edges running along the tray.
                if (Math.Abs(exportedLine.Direction.DotProduct(view.ViewDirection))
                    .IsAlmostEqual(1.0))
                {
                    continue;
                }

                if (!Math.Abs(exportedLine.Direction.DotProduct(line.Direction)).IsAlmostEqual(1.0)) continue;
                
                var faceVector = new UV(diffVector.DotProduct(view.RightDirection),  diffVector.DotProduct(view.UpDirection));
                
                ProjectedLine? lineProjection = null;
        
                // With a crop region, the first visible piece inside the first boundary that has
                // one is used; without a crop region, the whole edge is projected onto the view
                // plane.
                if (cropInfo.Count != 0)
                {
                    foreach (var boundary in cropInfo)
                    {
                        var parts = exportedLine.GetLineVisiblePartsInBoundaryLines(boundary, view);

                        if (parts.Any())
                        {
                            lineProjection = parts.First();
                            break;
                        }
                    }
                }
                else
                {
                    lineProjection = exportedLine.LineReferenceOnPlane(viewPlane);
                }
         
                if (lineProjection is not {IsValid: true}) continue;
                
                // Above when the 2D cross product of axis and offset is positive, e.g. axis (1, 0)
                // and offset (0, 0.5) give 1·0.5 − 0·0 = 0.5, so Above.
                referenceLines.Add(new FaceReference(element, edgeLine.Reference)
                {
                    Direction = lineProjection.Direction.CorrectDirectionVector(view),
                    Origin = lineProjection.Origin,
                    Points = lineProjection.Points,
                    Type = ElementReferenceType.Face,
                    FaceType = finalVector.CrossProduct(faceVector) > 0 ? FaceType.Above : FaceType.Below
                });
            }
        }

        if (isYVector)
        {
            return referenceLines;
        }

        // Several parallel edges can lie on one side of the tray; for each side only the edge
        // nearest the viewer, the one with the largest projection on ViewDirection, is kept.
        var faceReferences = referenceLines.GroupBy(r => r.FaceType)
            .Select(group => group
                .OrderByDescending(r => r.Origin.DotProduct(view.ViewDirection)).First()).ToList();

        return faceReferences;
    }
    
    /// <summary>
    /// Retrieves the centerline reference of the specified linear element  (Cable Tray and Conduit) in the given view.
    /// </summary>
    /// <param name="element">The linear element for which the centerline reference is to be retrieved.</param>
    /// <param name="view">The view in which the element is displayed.</param>
    /// <returns>
    /// An instance of <see cref="ILineReference"/> representing the centerline of the specified element in the given view.
    /// </returns>
    private IEnumerable<IReference> GetCenterLineReference(Element element, View view)
    {
        return element.GetLinearCenterLineReference(view);
    }
    
    public IEnumerable<IReference> GetReferences(Element element, View view, ElementReferenceType type)
    {
        // Any other type returns an empty sequence.
        if (type == ElementReferenceType.CenterLine) return GetCenterLineReference(element, view);
        if (type == ElementReferenceType.Face) return GetFacesReferences(element, view);
        return [];
    }
}
