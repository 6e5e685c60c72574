/*
 * Builds the dimension reference for a grid as drawn in a view, and matches other references to
 * that grid. GridLine turns a Grid element into a single GridLineReference that holds the grid's
 * two in-view endpoints. GridLineReference widens line matching, so a reference that differs only
 * by the grid suffix still counts as equal.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Helpers;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models.DimensionReference;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalviNix.SmartAnnotation.Models.ElementReference
{
    internal class GridLine : IElementReferenceModel
    {
        /// <summary>
        /// Each access builds a new descriptor, so callers never share one instance. Grids offer
        /// only a center-line placement.
        /// </summary>
        public static IDimensionReferenceModel DimensionReferences => new DimensionReferenceModel
        {
            Title = Labels.GridLabel,
            Category = BuiltInCategory.OST_Grids,
            Id = Guid.Parse(Constants.GridLineId),
            Placements = new List<DimensionPlacement>
                { DimensionPlacement.CenterLine }
        };

        public BuiltInCategory Category => BuiltInCategory.OST_Grids;

        public IEnumerable<IReference> GetReferences(Element element, View view)
        {
            // Non-grid elements, and grids that have no line in this view, give an empty sequence
            // rather than null.
            var grid = element as Grid;
            if (grid == null)
                return Enumerable.Empty<IReference>();

            var gridLine = grid.GetGridLineInView(view);
            if (gridLine == null) 
                return Enumerable.Empty<IReference>();

            // The first endpoint becomes Origin, so the reference sits on the grid's drawn
            // segment.
            IList<XYZ> points = new List<XYZ> { gridLine.GetEndPoint(0), gridLine.GetEndPoint(1) };
            if(points.Count() != 2) 
                return Enumerable.Empty<IReference>();

            return new List<IReference>
            {
                new GridLineReference(element, new Reference(element))
                {
                    Direction = gridLine.Direction,
                    Origin = points[0],
                    Points = points,
                    Type = ElementReferenceType.CenterLine
                }
            };
        }

        public IEnumerable<IReference> GetReferences(Element element, View view, ElementReferenceType type)
        {
            // Grids supply only center lines, so any other requested type gives an empty sequence.
            return type == ElementReferenceType.CenterLine ? GetReferences(element, view) : Enumerable.Empty<IReference>();
        }
    }

    internal class GridLineReference : LineReference
    {
        /// <summary>
        /// If base equality fails, this compares stable representation strings after
        /// StringData.GridSuffix is removed from the other reference's string. A null other leaves
        /// otherReference null, and the comparison then fails.
        /// </summary>
        public override bool Equals(Reference other)
        {
            if (base.Equals(other))
                return true;

            string otherReference = other?.ConvertToStableRepresentation(Element.Document).Replace(StringData.GridSuffix, string.Empty);
            return Reference.ConvertToStableRepresentation(Element.Document) == otherReference;
        }

        public GridLineReference(Element element, Reference reference) : base(element, reference)
        {
        }

        public GridLineReference(Element element, Reference reference, RevitLinkInstance revitLinkInstance) : base(element, reference, revitLinkInstance)
        {
        }
    }
}
