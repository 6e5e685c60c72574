/*
 * Builds dimension references for fabrication parts that have a straight center line. It returns a
 * center-line reference from an extension method, plus face references derived from the part's
 * exported geometry points. GetPointsWithDirection sorts those points into buckets by their
 * perpendicular direction off the center line. GetFaceReference turns each bucket of two or more
 * points into one face reference. It treats parts seen end-on differently from parts seen along
 * their length, and clips the latter to the view's active crop boundaries. Subclasses only supply
 * the category.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Constant;
using RalviNix.SmartAnnotation.Export;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models.DimensionReference;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalviNix.SmartAnnotation.Models.ElementReference
{
    internal abstract class FabricationPartReferences : IElementReferenceModel
    {
        public abstract BuiltInCategory Category { get; }

        private IEnumerable<IReference> GetCenterLineReference(FabricationPart element, View view)
        {
            return element.GetLinearCenterLineReference(view);
        }

        /// <summary>
        /// Returns nothing when the location is not a straight line. Otherwise it yields at most
        /// one face per direction bucket and uses only the first two points of each bucket.
        /// </summary>
        private IEnumerable<ILineReference> GetFaceReference(FabricationPart element, View view)
        {
            if (element.Location is not LocationCurve locationCurve || locationCurve.Curve is not Line centerLine)
                return Enumerable.Empty<ILineReference>();

            var elementDirectionVector = centerLine.Direction.CorrectDirectionVector(view);
            var boundaries = view.GetActiveCropBoundaries();
            var lineReferencePoints = GetPointsWithDirection(element, centerLine, view);
            var result = new List<IFaceReference>();
            var plane = view.CreatePlane();
            foreach (var lineReferencePoint in lineReferencePoints)
            {
                var direction = lineReferencePoint.Key;
                // A segment needs two points. A bucket pointing along the view direction would
                // collapse to a single spot on screen, so it is skipped too.
                if (lineReferencePoint.Value.Count < 2 || Math.Abs(direction.DotProduct(view.ViewDirection)).IsAlmostEqual(1))
                    continue;

                XYZ start;
                XYZ end;
                var faceType = FaceType.Above;
                // This branch handles a part running along the view direction (seen end-on). The
                // two points are used unprojected, the side comes from the sign of the bucket
                // direction in the view, and the reference direction is the cross product of the
                // part and bucket directions.
                if (Math.Abs(elementDirectionVector.DotProduct(view.ViewDirection)).IsAlmostEqual(1))
                {
                    start = lineReferencePoint.Value[0].Coord;
                    end = lineReferencePoint.Value[1].Coord;
                    if (direction.IsVectorPositive(view))
                    {
                        faceType = FaceType.Above;
                    }
                    else
                    {
                        faceType = FaceType.Below;
                    }

                    var faceReference = new FaceReference(element, lineReferencePoint.Value[0].Reference)
                    {
                        Direction = elementDirectionVector.CrossProduct(direction).CorrectDirectionVector(view),
                        FaceType = faceType,
                        Type = ElementReferenceType.Face,
                        Origin = start,
                        Points = new List<XYZ>
                        {
                            start,
                            end
                        }
                    };
                    result.Add(faceReference);
                    continue;
                }

                // Otherwise both points are flattened onto the view plane before the segment is
                // measured.
                start = plane.ProjectOnto(lineReferencePoint.Value[0].Coord);
                end = plane.ProjectOnto(lineReferencePoint.Value[1].Coord);

                var referenceDirection = (end - start).Normalize();
                // The cross product of the part and bucket directions is the face normal. Example:
                // a part along (1,0,0) in a plan with ViewDirection (0,0,1). Bucket (0,1,0) gives
                // (0,0,1), dot 1, so Above. Bucket (0,-1,0) gives (0,0,-1), so Below. A normal
                // lying in the view plane gives 0, and the bucket is skipped.
                var headDirection = elementDirectionVector.CrossProduct(direction);
                if (headDirection.DotProduct(view.ViewDirection).IsAlmostEqual(0))
                    continue;

                if (headDirection.DotProduct(view.ViewDirection) < 0)
                {
                    faceType = FaceType.Below;
                }

                var points = new List<XYZ>();
                Reference reference = null;
                // Only the first boundary in which the segment is visible supplies the clipped
                // points. The reference comes from whichever original endpoint survives clipping.
                // If neither endpoint survives, the reference stays null and the bucket is dropped
                // below.
                if (boundaries.Count != 0)
                {
                    foreach (var boundary in boundaries)
                    {
                        var projectedLines = start.GetLineVisiblePartsInBoundaryLines(end, boundary, view);
                        if (!projectedLines.Any())
                        {
                            continue;
                        }

                        var projectedLine = projectedLines.First();
                        points.AddRange(projectedLine.Points);
                        if (points.Contains(start, new XYZEqualityComparer()))
                        {
                            reference = lineReferencePoint.Value[0].Reference;
                        }
                        else if (points.Contains(end, new XYZEqualityComparer()))
                        {
                            reference = lineReferencePoint.Value[1].Reference;
                        }

                        break;
                    }
                }
                else
                {
                    // Without crop boundaries, the whole projected segment is used together with
                    // the first point's reference.
                    points.Add(start);
                    points.Add(end);
                    reference = lineReferencePoint.Value[0].Reference;
                }

                if (reference is null)
                {
                    continue;
                }

                var faceReference2 = new FaceReference(element, reference)
                {
                    Direction = referenceDirection.CorrectDirectionVector(view),
                    FaceType = faceType,
                    Type = ElementReferenceType.Face,
                    Origin = points[0],
                    Points = points
                };
                result.Add(faceReference2);
            }

            // Logs a warning with the element id when no bucket produced a face.
            if (result.Count == 0)
            {
                RevitApplication.Logger.Warning(ja.wn.Ig(), element.Id);
            }

            return result;
        }

        /// <summary>
        /// Each key is the unit vector from the closest point on the center line to an exported
        /// point. Keys are compared with XYZEqualityComparer, so points in the same direction share
        /// one list, kept in export order. A point on the line itself gives a zero-length vector
        /// and is skipped.
        /// </summary>
        private Dictionary<XYZ, List<GeometryPoint>> GetPointsWithDirection(FabricationPart element, Line centerLine, View view)
        {
            var points = new Dictionary<XYZ, List<GeometryPoint>>(new XYZEqualityComparer());
            var exporter = new GeometryExporter(view);
            var exportedPoints = exporter.GetPoints(element);
            foreach (var point in exportedPoints)
            {
                XYZ intersection = centerLine.Project(point.Coord).XYZPoint;
                var direction = (point.Coord - intersection).Normalize();
                if (direction.IsZeroLength())
                    continue;

                if (!points.ContainsKey(direction))
                    points[direction] = new();
                points[direction].Add(point);
            }

            return points;
        }

        public IEnumerable<IReference> GetReferences(Element element, View view, ElementReferenceType type)
        {
            if (element is not FabricationPart fabricationPart)
                return Enumerable.Empty<IReference>();

            return type switch
            {
                ElementReferenceType.CenterLine => this.GetCenterLineReference(fabricationPart, view),
                ElementReferenceType.Face => this.GetFaceReference(fabricationPart, view),
                _ => Enumerable.Empty<IReference>()
            };
        }

        public IEnumerable<IReference> GetReferences(Element element, View view)
        {
            if (element is not FabricationPart fabricationPart)
                return Enumerable.Empty<IReference>();

            // Union joins both sequences and drops items that are equal under their default
            // equality.
            return this.GetCenterLineReference(fabricationPart, view)
                .Union(this.GetFaceReference(fabricationPart, view));
        }
    }
}
