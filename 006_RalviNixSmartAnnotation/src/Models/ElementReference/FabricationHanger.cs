/*
 * Supplies dimension references for fabrication hangers, and only one kind: an object-center
 * point. The point is the exported geometry point nearest the hanger's origin. Both GetReferences
 * overloads lead to the same helper. Any other requested reference type, or an element that is not
 * a FabricationPart, gives an empty sequence.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Export;
using RalviNix.SmartAnnotation.Models.DimensionReference;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalviNix.SmartAnnotation.Models.ElementReference
{
    internal class FabricationHanger : IElementReferenceModel
    {
        public BuiltInCategory Category => BuiltInCategory.OST_FabricationHangers;

        /// <summary>
        /// Builds a new descriptor on every read. It lists ObjectCenter as the only placement,
        /// which matches the single reference type this class can return.
        /// </summary>
        public static IDimensionReferenceModel DimensionReferences => new DimensionReferenceModel()
        {
            Title = ja.wn.If(),
            Category = BuiltInCategory.OST_FabricationHangers,
            Id = Guid.Parse(ja.wn.IG()),
            Placements = new List<DimensionPlacement>
            {
                DimensionPlacement.ObjectCenter
            }
        };

        private IEnumerable<IPointReference> GetCenterPointReference(Element element, View view)
        {
            if (element is not FabricationPart hanger)
                return Enumerable.Empty<IPointReference>();

            var exporter = new GeometryExporter(view);
            var points = exporter.GetPoints(hanger);
            // OrderBy is stable, so when two points are equally close the earlier one in export
            // order wins. An empty export gives null, and then no reference is returned.
            var closest = points.OrderBy(p => p.Coord.DistanceTo(hanger.Origin)).FirstOrDefault();
            if (closest is null)
                return Enumerable.Empty<IPointReference>();
            var reference = new PointReference(hanger, closest.Reference)
            {
                Origin = closest.Coord,
                Type = ElementReferenceType.ObjectCenter
            };

            return [reference];
        }

        public IEnumerable<IReference> GetReferences(Element element, View view)
        {
            return this.GetCenterPointReference(element, view);
        }

        public IEnumerable<IReference> GetReferences(Element element, View view, ElementReferenceType type)
        {
            return type switch
            {
                ElementReferenceType.ObjectCenter => this.GetCenterPointReference(element, view),
                _ => Enumerable.Empty<IReference>()
            };
        }
    }
}
