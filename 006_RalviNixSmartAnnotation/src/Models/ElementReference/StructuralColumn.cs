/*
 * Collects dimension anchor references for structural column family instances in a given view:
 * center lines, the object center, and the outer faces on each side. GetReferences either merges
 * all three kinds or returns only the kind asked for, and the static DimensionReferences describes
 * the category and its three placements. Center lines and faces both start from edges that
 * GeometryExporter produces for the view. Each edge is clipped to the first crop boundary that
 * shows it, or projected onto the view plane when the view has no active crop boundaries. Face
 * sides are told apart by the sign of a 2D cross product in view right/up coordinates, and at most
 * one edge is kept per side.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Export;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models.DimensionReference;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalviNix.SmartAnnotation.Models.ElementReference
{
    class StructuralColumn : IElementReferenceModel
    {
        /// <summary>
        /// A new model is built on every access; Guid.Parse throws a FormatException if the
        /// resource string is not a valid GUID.
        /// </summary>
        public static IDimensionReferenceModel DimensionReferences
        {
            get => new DimensionReferenceModel
            {
                Title = Properties.Strings.Settings_Dimension_Category_CenterStructureColumns,
                Category = BuiltInCategory.OST_StructuralColumns,
                Id = Guid.Parse(Properties.Strings.DimensionTemplate_Structural_Column),
                Placements = new List<DimensionPlacement>
                {
                    DimensionPlacement.CenterLine,
                    DimensionPlacement.ObjectCenter,
                    DimensionPlacement.Face
                }
            };
        }

        public BuiltInCategory Category => BuiltInCategory.OST_StructuralColumns;

        /// <summary>
        /// Returns one reference per exported center line that passes the IsPointOnRay test against
        /// the element center: a point reference when the line runs along the view direction,
        /// otherwise a line reference built from its visible or projected part.
        /// </summary>
        private IEnumerable<IReference> GetCenterLineReferences(Element element, View view)
        {
            var cropBoundaryLines = view.GetActiveCropBoundaries();
            var cMyrefRefClass = new List<IReference>();

            // Falls back to the origin when the location is neither a point nor a curve; for a
            // straight location curve, normalized parameter 0.5 is the midpoint, e.g. (0,0,0) to
            // (0,0,10) gives (0,0,5).
            var elementCenter = XYZ.Zero;
            if (element.Location is LocationPoint locationPoint)
                elementCenter = locationPoint.Point;
            else if (element.Location is LocationCurve locationCurve)
                elementCenter = locationCurve.Curve.Evaluate(0.5, true);
            
            var exporter = new GeometryExporter(view);
            var allEdges = exporter.GetCenterLines(element);
            foreach (var edge in allEdges)
            {
                var line = edge.Line;
                if (!elementCenter.IsPointOnRay(line))
                {
                    continue;
                }
                // An absolute dot product within 0.001 of 1 means the line is parallel or
                // antiparallel to the view direction, so it is seen end-on and can only be
                // dimensioned as a point; e.g. a vertical axis in a plan view gives exactly 1.
                if (Math.Abs(line.Direction.DotProduct(view.ViewDirection)).IsAlmostEqual(1, 0.001))
                {
                    IReference forParamCMy = new PointReference(element, edge.Reference)
                    {
                        Type = ElementReferenceType.CenterLine,
                        Origin = line.Origin
                    };
                    cMyrefRefClass.Add(forParamCMy);
                }
                else
                {
                    if (cropBoundaryLines.Count != 0)
                    {
                        // Only the first boundary that yields a visible segment is used, hence the
                        // break; if no boundary yields one, the edge adds no reference at all.
                        foreach (var propBoundary in cropBoundaryLines)
                        {
                            var lineReference = line
                                .GetLineVisiblePartsInBoundaryLines(propBoundary, view)
                                .FirstOrDefault();
                            if (lineReference is not null)
                            {
                                var linAsRef = new LineReference(element, edge.Reference)
                                {
                                    Direction = lineReference.Direction.CorrectDirectionVector(view),
                                    Origin = lineReference.Origin,
                                    Points = lineReference.Points,
                                    Type = ElementReferenceType.CenterLine
                                };
                                cMyrefRefClass.Add(linAsRef);
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Without crop boundaries the whole line is projected onto the view plane,
                        // and a projection reported as not valid is skipped.
                        var curveOnViewPlane = view.CreatePlane();
                        var projectedLine = line.LineReferenceOnPlane(curveOnViewPlane);

                        if (!projectedLine.IsValid)
                        {
                            continue;
                        }

                        var lineAsReference = new LineReference(element, edge.Reference)
                        {
                            Direction = projectedLine.Direction.CorrectDirectionVector(view),
                            Origin = projectedLine.Origin,
                            Points = projectedLine.Points,
                            Type = ElementReferenceType.CenterLine
                        };
                        cMyrefRefClass.Add(lineAsReference);
                    }
                }
            }
            return cMyrefRefClass;
        }

        /// <summary>
        /// Elements that are not FamilyInstances return nothing. Columns without a straight
        /// location line are searched from a computed center along the view's up and right
        /// directions, while straight-axis columns classify edges parallel to their axis directly.
        /// </summary>
        private IEnumerable<IFaceReference> GetFaceReferences(Element element, View view)
        {
            if (element is not FamilyInstance familyInstance)
                return Enumerable.Empty<IFaceReference>();

            var cropBoundaryLines = view.GetActiveCropBoundaries();
            var collection = new List<IFaceReference>();
            var exporter = new GeometryExporter(view);
            var allEdges = exporter.GetFamilyInstanceEdges(familyInstance);

            var columnLocationCurve = element.Location as LocationCurve;
            // Taken when the location is not a LocationCurve or its curve is not a Line, e.g.
            // point-located columns.
            if (columnLocationCurve?.Curve is not Line line)
            {
                var elementCenter = FindEdgesCenterPoint(element, allEdges, view.ViewDirection);

                // Without a center there is no origin for the search lines, so no faces are
                // returned.
                if (elementCenter is null)
                    return Enumerable.Empty<IFaceReference>();

                // Find reference faces in up direction
                var upDirectionLine = Line.CreateBound
                (
                    elementCenter,
                    elementCenter + view.UpDirection
                );

                // Grouping by FaceType keeps, per side, the edge farthest from the center, ties
                // broken by the smallest depth along the view direction, so each direction yields
                // at most one Begin and one End face.
                var upDirectionFaceReferences = FindFaceReferences(element, allEdges, upDirectionLine, view);
                var upDirectionReferences = upDirectionFaceReferences
                    .GroupBy(g => g.FaceType)
                    .Select(group => group.OrderByDescending(f => f.DistanceTo(elementCenter, view)).ThenBy(f => f.Origin.DotProduct(view.ViewDirection)).FirstOrDefault());
                collection.AddRange(upDirectionReferences);

                // Find reference faces in right direction
                var rightDirectionLine = Line.CreateBound
                (
                    elementCenter,
                    elementCenter + view.RightDirection
                );
                var rightDirectionFaceReferences = FindFaceReferences(element, allEdges, rightDirectionLine, view);
                var rightReferences = rightDirectionFaceReferences
                    .GroupBy(g => g.FaceType)
                    .Select(group => group.OrderByDescending(f => f.DistanceTo(elementCenter, view)).ThenBy(f => f.Origin.DotProduct(view.ViewDirection)).FirstOrDefault());
                collection.AddRange(rightReferences);

                return collection;
            }

            // Axis expressed in view coordinates (right, up); an axis along view right gives
            // (1,0). After CorrectDirectionVector it is the reference direction for the side test
            // below.
            var columnDirection = new UV(line.Direction.DotProduct(view.RightDirection), line.Direction.DotProduct(view.UpDirection));
            columnDirection = columnDirection.CorrectDirectionVector();
            var curveOnViewPlane = view.CreatePlane();

            foreach (var edge in allEdges)
            {
                // End-on edges are dropped first, then every edge not parallel to the column axis,
                // leaving only edges drawn along the axis.
                if (Math.Abs(edge.Direction.DotProduct(view.ViewDirection)).IsAlmostEqual(1, 0.001))
                {
                    continue;
                }
                if (!Math.Abs(edge.Direction.DotProduct(line.Direction)).IsAlmostEqual(1, 0.001))
                {
                    continue;
                }

                // Vector from the axis origin to its foot on the edge, in view coordinates; its
                // sign against the axis direction decides the side.
                var proj = edge.Project(line.Origin);
                var relativeOrigin = proj - line.Origin;
                var relativeOriginInLocal = new UV(relativeOrigin.DotProduct(view.RightDirection), relativeOrigin.DotProduct(view.UpDirection));

                ProjectedLine? lineReference = null;
                if (cropBoundaryLines.Count != 0)
                {
                    foreach (var propBoundary in cropBoundaryLines)
                    {
                        var visiblePart = edge.Line.GetLineVisiblePartsInBoundaryLines(propBoundary, view);
                        if (visiblePart.Any())
                        {
                            lineReference = visiblePart.First();
                            break;
                        }
                    }
                }
                else
                {
                    lineReference = edge.Line.LineReferenceOnPlane(curveOnViewPlane);
                }

                // A null part means no crop boundary showed the edge.
                if (lineReference is null || !lineReference.IsValid)
                {
                    continue;
                }

                // The cross product sign picks the side: with axis (1,0) and offset (0,0.5) it is
                // 1·0.5 − 0·0 = 0.5 > 0, so End, while offset (0,−0.5) gives Begin. An edge lying
                // on the axis gives 0 and counts as Begin.
                var faceReference = new FaceReference(element, edge.Reference)
                {
                    Direction = lineReference.Direction.CorrectDirectionVector(view),
                    FaceType = columnDirection.CrossProduct(relativeOriginInLocal) > 0 ? FaceType.End : FaceType.Begin,
                    Type = ElementReferenceType.Face,
                    Origin = lineReference.Origin,
                    Points = lineReference.Points
                };
                collection.Add(faceReference);
            }

            // Keeps one face per side, the one whose origin lies farthest along the view
            // direction, so at most two faces come back.
            return collection
                .GroupBy(r => r.FaceType)
                .Select(group => group.OrderByDescending(r => r.Origin.DotProduct(view.ViewDirection)).First())
                .ToList();
        }

        /// <summary>
        /// Averages CenterPoint over edges that have a Reference and are not parallel to direction;
        /// e.g. centers (0,0,0) and (2,0,4) give (1,0,2). With no such edge, the element's location
        /// point is returned instead.
        /// </summary>
        private XYZ FindEdgesCenterPoint(Element element, IEnumerable<GeometryLine> edges, XYZ direction)
        {
            var points = new List<XYZ>();
            foreach (var edge in edges)
            {
                if (edge.Reference is null)
                {
                    continue;
                }

                if (Math.Abs(edge.Direction.DotProduct(direction)).IsAlmostEqual(1, 0.001))
                {
                    continue;
                }
                points.Add(edge.CenterPoint);
            }

            if(points.Count == 0)
            {
                return element.GetElementLocationPoint();
            }

            var point = points.Aggregate(new XYZ(0, 0, 0), (acc, point) => acc + point) / points.Count;
            return point;
        }

        /// <summary>
        /// Unlike the straight-axis branch, each face here keeps the edge's full direction, origin
        /// and tessellation without crop clipping. Edges without a Reference, or not parallel to
        /// centerLine, are skipped.
        /// </summary>
        private IEnumerable<IFaceReference> FindFaceReferences(Element element, IEnumerable<GeometryLine> edges, Line centerLine, View view)
        {
            if (centerLine is null)
                return Enumerable.Empty<IFaceReference>();

            var centerLineDirection = new UV(centerLine.Direction.DotProduct(view.RightDirection), centerLine.Direction.DotProduct(view.UpDirection));
            centerLineDirection = centerLineDirection.CorrectDirectionVector();

            var faceReferences = new List<IFaceReference>();
            foreach (var edge in edges)
            {
                if (edge.Reference is null)
                {
                    continue;
                }
                if (!Math.Abs(edge.Direction.DotProduct(centerLine.Direction)).IsAlmostEqual(1, 0.001))
                {
                    continue;
                }

                var proj = edge.Project(centerLine.Origin);
                var relativeOrigin = proj - centerLine.Origin;
                var relativeOriginInLocal = new UV(relativeOrigin.DotProduct(view.RightDirection), relativeOrigin.DotProduct(view.UpDirection));

                // With the up line mapped to (0,1) by CorrectDirectionVector, an offset (u,v)
                // gives 0·v − 1·u = −u. Edges left of the center therefore become End and edges to
                // the right become Begin.
                var faceReference = new FaceReference(element, edge.Reference)
                {
                    Direction = edge.Direction.CorrectDirectionVector(view),
                    Origin = edge.Origin,
                    Points = edge.Tessellate(),
                    Type = ElementReferenceType.Face,
                    FaceType = centerLineDirection.CrossProduct(relativeOriginInLocal) > 0 ? FaceType.End : FaceType.Begin
                };

                faceReferences.Add(faceReference);
            }
            return faceReferences;
        }

        /// <summary>
        /// Union drops items that are equal under IReference equality and keeps the order center
        /// lines, object center, faces.
        /// </summary>
        public IEnumerable<IReference> GetReferences(Element element, View view)
        {
            return GetCenterLineReferences(element, view)
                .Union(FamilyInstanceReference.GetObjectCenterReference(element, view))
                .Union(GetFaceReferences(element, view));
        }

        /// <summary>
        /// Any type other than the three offered placements gives an empty sequence.
        /// </summary>
        public IEnumerable<IReference> GetReferences(Element element, View view, ElementReferenceType type)
        {
            if (type == ElementReferenceType.CenterLine) return GetCenterLineReferences(element, view);
            if (type == ElementReferenceType.ObjectCenter) return FamilyInstanceReference.GetObjectCenterReference(element, view);
            if (type == ElementReferenceType.Face) return GetFaceReferences(element, view);
            return Enumerable.Empty<IReference>();
        }
    }
}
