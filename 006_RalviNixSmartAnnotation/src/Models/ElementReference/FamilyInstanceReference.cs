/*
 * Builds dimension references for family instances whose category is chosen by subclasses. It
 * produces three kinds: center references from the instance's front/back and left/right center
 * planes, an object-center point from the element geometry, and face references from exported
 * edges. To find faces, it averages suitable edge centers into a center point, probes from there
 * along the view's up and right directions, and keeps the farthest face on each side of each
 * probe. GetReferences returns all three kinds together, or only the requested one.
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
    internal abstract class FamilyInstanceReference : IElementReferenceModel
    {
        public abstract BuiltInCategory Category { get; }

        /// <summary>
        /// Returns nothing if the element is not a FamilyInstance or has no location point.
        /// Otherwise it returns zero, one or two items, depending on which center references exist.
        /// Each is tagged ObjectCenter and placed at the location point.
        /// </summary>
        private IEnumerable<IPointReference> GetCenterLineReferences(Element element, View view)
        {
            var result = new List<IPointReference>();
            var instance = element as FamilyInstance;
            var location = element.GetElementLocationPoint();
            if (location is null || instance is null)
                return Enumerable.Empty<IPointReference>();

            var frontBackReference = instance
                .GetReferences(FamilyInstanceReferenceType.CenterFrontBack)
                .FirstOrDefault();
            if (frontBackReference is not null)
            {
                result.Add(new PointReference(element, frontBackReference)
                {
                    Type = ElementReferenceType.ObjectCenter,
                    Origin = location
                });
            }

            var leftRightReference = instance
                .GetReferences(FamilyInstanceReferenceType.CenterLeftRight)
                .FirstOrDefault();
            if (leftRightReference is not null)
            {
                result.Add(new PointReference(element, leftRightReference)
                {
                    Type = ElementReferenceType.ObjectCenter,
                    Origin = location
                });
            }

            return result;
        }

        /// <summary>
        /// Scans the view's geometry, including non-visible objects, with references computed. It
        /// returns only the first point found, or nothing if there is none.
        /// </summary>
        internal static IEnumerable<IReference> GetObjectCenterReference(Element element, View view)
        {
            var geometryElement = element.get_Geometry(new Options
            {
                IncludeNonVisibleObjects = true,
                View = view,
                ComputeReferences = true,
            });

            foreach (var geometryObject in geometryElement)
            {
                if (geometryObject is GeometryInstance geometryInstance)
                {
                    // Inside an instance only the first symbol point counts. The instance
                    // transform maps its symbol coordinates into model space. An instance without
                    // points is skipped and the scan goes on.
                    var nestedPoint = geometryInstance.GetSymbolGeometry()
                        .OfType<Autodesk.Revit.DB.Point>()
                        .FirstOrDefault();
                    if (nestedPoint is null)
                        continue;
                    return [new PointReference(element, nestedPoint.Reference)
                    {
                        Origin = geometryInstance.Transform.OfPoint(nestedPoint.Coord),
                        Type = ElementReferenceType.ObjectCenter
                    }];
                }

                if (geometryObject is not Autodesk.Revit.DB.Point point)
                    continue;

                var pointReference = new PointReference(element, point.Reference)
                {
                    Origin = point.Coord,
                    Type = ElementReferenceType.ObjectCenter
                };
                return [pointReference];
            }

            return Enumerable.Empty<IReference>();
        }

        private IEnumerable<IFaceReference> GetFaceReferences(Element element, View view)
        {
            if (element is not FamilyInstance familyInstance)
                return Enumerable.Empty<IFaceReference>();

            var exporter = new GeometryExporter(view);
            var edges = exporter.GetFamilyInstanceEdges(familyInstance);
            var elementCenter = FindEdgesCenterPoint(element, edges, view.ViewDirection);
            if (elementCenter is null)
                return Enumerable.Empty<IFaceReference>();

            // Probe along the view's up direction. Grouping by FaceType and ordering by descending
            // distance keeps the face farthest from the center on each side, so at most one Above
            // and one Below.
            var horizontalLine = Line.CreateBound(elementCenter, elementCenter + view.UpDirection);
            var horizontalReferences = FindFaceReferences(element, edges, horizontalLine, view);
            var nearHorizontalReferences = horizontalReferences
                .GroupBy(g => g.FaceType)
                .Select(g => g
                .OrderByDescending(f => f.DistanceTo(elementCenter, view))
                .FirstOrDefault());

            // The same selection along the view's right direction, so up to four faces in total.
            var verticalLine = Line.CreateBound(elementCenter, elementCenter + view.RightDirection);
            var verticalReferences = FindFaceReferences(element, edges, verticalLine, view);
            var nearVerticalRefrences = verticalReferences
                .GroupBy(g => g.FaceType)
                .Select(g => g
                .OrderByDescending(f => f.DistanceTo(elementCenter, view))
                .FirstOrDefault());

            return nearHorizontalReferences
                .Union(nearVerticalRefrences)
                .ToList();
        }

        /// <summary>
        /// Averages the centers of edges that have a reference and are not parallel to the view
        /// direction. For example, centers (0,0,0) and (4,2,0) give (2,1,0). With no such edge it
        /// falls back to the location point, which may be null.
        /// </summary>
        private XYZ FindEdgesCenterPoint(Element element, IEnumerable<GeometryLine> edges, XYZ direction)
        {
            var points = new List<XYZ>();
            foreach (var edge in edges)
            {
                if (edge.Reference is null)
                    continue;
                if (Math.Abs(edge.Direction.DotProduct(direction)).IsAlmostEqual(1))
                    continue;
                points.Add(edge.CenterPoint);
            }

            if (points.Count == 0)
                return element.GetElementLocationPoint();
            return points.Aggregate(new XYZ(0, 0, 0), (acc, point) => acc + point) / points.Count;
        }

        /// <summary>
        /// Every edge with a reference that is not perpendicular to the probe, and whose view-plane
        /// projection is valid, becomes a face. Its side is the sign of the 2D cross product, in
        /// view right/up coordinates, of the probe direction and the offset from the probe origin
        /// to that origin's projection on the edge.
        /// </summary>
        private IEnumerable<IFaceReference> FindFaceReferences(Element element, IEnumerable<GeometryLine> edges, Line centerLine, View view)
        {
            if (centerLine is null)
                return Enumerable.Empty<IFaceReference>();

            UV centerLineDirection = new UV(centerLine.Direction.DotProduct(view.RightDirection), centerLine.Direction.DotProduct(view.UpDirection));
            centerLineDirection = centerLineDirection.CorrectDirectionVector();
            var result = new List<IFaceReference>();
            var plane = view.CreatePlane();
            foreach (var edge in edges)
            {
                if (edge.Reference is null)
                    continue;

                var line = edge.Line;

                if (Math.Abs(edge.Direction.DotProduct(centerLine.Direction)).IsAlmostEqual(0))
                    continue;

                var edgeReference = line.LineReferenceOnPlane(plane);
                if (!edgeReference.IsValid)
                    continue;

                var intersectionPoint = edge.Project(centerLine.Origin);
                var direction = intersectionPoint - centerLine.Origin;
                UV directionUV = new UV(direction.DotProduct(view.RightDirection), direction.DotProduct(view.UpDirection));
                // Example: a probe direction (0,1) and an offset (2,0) give 0·0 − 1·2 = −2, so
                // Below. A positive result gives Above.
                var face = new FaceReference(element, edge.Reference)
                {
                    Direction = edgeReference.Direction.CorrectDirectionVector(view),
                    Origin = edgeReference.Origin,
                    Points = edgeReference.Points,
                    Type = ElementReferenceType.Face,
                    FaceType = centerLineDirection.CrossProduct(directionUV) > 0 ? FaceType.Above : FaceType.Below
                };
                result.Add(face);
            }

            return result;
        }

        /// <summary>
        /// Joins the three kinds and drops duplicates under their default equality.
        /// </summary>
        public IEnumerable<IReference> GetReferences(Element element, View view)
        {
            return this.GetCenterLineReferences(element, view)
                .Union(GetObjectCenterReference(element, view))
                .Union(this.GetFaceReferences(element, view));
        }

        /// <summary>
        /// Any type other than CenterLine, ObjectCenter or Face gives an empty sequence.
        /// </summary>
        public IEnumerable<IReference> GetReferences(Element element, View view, ElementReferenceType type)
        {
            return type switch
            {
                ElementReferenceType.CenterLine => this.GetCenterLineReferences(element, view),
                ElementReferenceType.ObjectCenter => GetObjectCenterReference(element, view),
                ElementReferenceType.Face => this.GetFaceReferences(element, view),
                _ => Enumerable.Empty<IReference>()
            };
        }
    }
}
