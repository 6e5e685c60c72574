/*
 * Finds dimension references for straight ducts in a view: the duct's center line plus the face
 * edges that bound it as drawn. GetReferences combines both sources, while the typed overload
 * returns just one of them. Face edges come from GeometryExporter and are filtered by how the duct
 * axis sits relative to the view. A duct seen end-on keeps every edge that crosses its axis. A
 * duct seen along its length keeps its longitudinal edges, clipped to the crop region, and reduces
 * them to one per side.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Helpers;
using RalviNix.SmartAnnotation.Export;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models.DimensionReference;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalviNix.SmartAnnotation.Models.ElementReference
{
    internal class NativeDuct : IElementReferenceModel
    {
        /// <summary>
        /// Each access builds a new descriptor. Ducts offer center-line and face placements.
        /// </summary>
        public static IDimensionReferenceModel DimensionReferences => new DimensionReferenceModel
        {
            Title = Labels.NativeDuct,
            Category = BuiltInCategory.OST_DuctCurves,
            Id = Guid.Parse(Constants.NativeDuctId),
            Placements = new List<DimensionPlacement>
                { DimensionPlacement.CenterLine, DimensionPlacement.Face }
        };
        public BuiltInCategory Category => BuiltInCategory.OST_DuctCurves;

        public IEnumerable<IReference> GetReferences(Element element, View view)
        {
            // Union drops items that compare equal, so a reference returned by both sources
            // appears only once.
            return GetCenterLineReference(element, view).Union(GetFacesReferences(element, view));
        }

        private IEnumerable<IReference> GetFacesReferences(Element element, View view)
        {
            // Only ducts whose location is a straight Line are handled; any other location gives
            // no face references.
            var line = ((element.Location as LocationCurve)?.Curve as Line);
            if (line == null)
                return Enumerable.Empty<IReference>();

            var exporter = new GeometryExporter(view);
            var lines = exporter.GetEdges(element).ToList();

            if (!lines.Any()) return Enumerable.Empty<IReference>();

            var cropCurveLoops = view.GetActiveCropBoundaries();

            XYZ correctedDirectionVector = line.Direction.CorrectDirectionVector();
            // Expresses the duct axis in view coordinates (right, up). It is used below to tell
            // which side of the axis an edge lies on.
            var viewOrientationCorrectedVector = new UV(
                        line.Direction.DotProduct(view.RightDirection),
                        line.Direction.DotProduct(view.UpDirection));
            viewOrientationCorrectedVector = viewOrientationCorrectedVector.CorrectDirectionVector();
            List<IFaceReference> references = new List<IFaceReference>();
            // True when the duct runs along the view direction and so appears end-on, for example
            // a vertical duct in a plan view.
            bool isParallelToViewDirection = Math.Abs(line.Direction.DotProduct(view.ViewDirection))
                .IsAlmostEqual(1);
            ViewPlane viewPlane = view.CreatePlane();
            foreach (var viewerLine in lines)
            {
                var lineFromGeometry = viewerLine.Line;
                var projectedPoint = viewerLine.Project(line.Origin);

                if (isParallelToViewDirection)
                {
                    // Seen end-on, edges parallel to the axis collapse to points and are skipped.
                    // The remaining edges are classed Above or Below by the direction from the
                    // duct origin to its projection on the edge.
                    if (Math.Abs(lineFromGeometry.Direction.DotProduct(line.Direction)).IsAlmostEqual(1))
                        continue;
                    FaceType faceType;
                    if ((projectedPoint - line.Origin).IsVectorPositive(view))
                    {
                        faceType = FaceType.Above;
                    }
                    else
                    {
                        faceType = FaceType.Below;
                    }

                    references.Add(new FaceReference(element, viewerLine.Reference)
                    {
                        Direction = lineFromGeometry.Direction.CorrectDirectionVector(view),
                        Origin = lineFromGeometry.Origin,
                        Points = lineFromGeometry.Tessellate(),
                        Type = ElementReferenceType.Face,
                        FaceType = faceType
                    });
                }
                else
                {

                    // Seen along its length, edges parallel to the view direction collapse to
                    // points, and edges not parallel to the axis, such as end edges, are dropped.
                    if (Math.Abs(lineFromGeometry.Direction.DotProduct(view.ViewDirection)).IsAlmostEqual(1))
                        continue;

                    if (!Math.Abs(lineFromGeometry.Direction.DotProduct(line.Direction)).IsAlmostEqual(1))
                        continue;

                    UV viewOrientationCorrectedDistance = new UV(
                        (projectedPoint - line.Origin).DotProduct(view.RightDirection),
                        (projectedPoint - line.Origin).DotProduct(view.UpDirection));
                    ProjectedLine reference = null;
                    // With crop boundaries, the first loop that yields a visible part of the edge
                    // supplies the reference. Without them, the edge is projected onto the view
                    // plane.
                    if (cropCurveLoops.Count != 0)
                    {
                        //intersecting reference line(if on the border)
                        foreach (var curve in cropCurveLoops)
                        {
                            var referenceList = lineFromGeometry.GetLineVisiblePartsInBoundaryLines(curve, view);
                            if (referenceList.Any())
                            {
                                reference = referenceList.First();
                                break;
                            }
                        }
                    }
                    else
                    {
                        reference = lineFromGeometry.LineReferenceOnPlane(viewPlane);
                    }
                    if (reference == null || !reference.IsValid) continue;
                    references.Add(new FaceReference(element, viewerLine.Reference)
                    {
                        Direction = reference.Direction.CorrectDirectionVector(view),
                        Origin = reference.Origin,
                        Points = reference.Points,
                        Type = ElementReferenceType.Face,
                        FaceType = viewOrientationCorrectedVector.CrossProduct(viewOrientationCorrectedDistance) > 0
                            ? FaceType.Above
                            : FaceType.Below
                    });
                }
            }

            if (isParallelToViewDirection)
            {
                return references;
            }

            // For each face type, keeps the edge whose origin lies furthest along the view
            // direction, so at most one edge per side remains. End-on results skip this step.
            var result = references.GroupBy(r => r.FaceType)
                .Select(group => group.OrderByDescending(r => r.Origin.DotProduct(view.ViewDirection)).First()).ToList();

            return result;
        }

        private IEnumerable<IReference> GetCenterLineReference(Element element, View view)
        {
            return element.GetDuctPipeCenterLineReference(view);
        }

        public IEnumerable<IReference> GetReferences(Element element, View view, ElementReferenceType type)
        {
            // Center-line and face requests each map to their single source; any other type gives
            // an empty sequence.
            if (type == ElementReferenceType.CenterLine)
                return GetCenterLineReference(element, view);
            if (type == ElementReferenceType.Face)
                return GetFacesReferences(element, view);

            return Enumerable.Empty<IReference>();
        }
    }
}
