/*
 * Builds a horizontal center-line reference for a level in a view and matches references to it.
 * LevelLine places the level at its elevation along the view's right direction. LevelLineReference
 * also accepts a reference that is equal once the level suffix is stripped.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Helpers;
using RalviNix.SmartAnnotation.Models.DimensionReference;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalviNix.SmartAnnotation.Models.ElementReference
{
    internal class LevelLine : IElementReferenceModel
    {
        /// <summary>
        /// Each access builds a new descriptor. Levels offer lower and upper placements.
        /// </summary>
        public static IDimensionReferenceModel DimensionReferences => new DimensionReferenceModel
        {
            Title = Labels.LevelLabel,
            Category = BuiltInCategory.OST_Levels,
            Id = Guid.Parse(Constants.LevelLineId),
            Placements = new List<DimensionPlacement>
                { DimensionPlacement.Lower, DimensionPlacement.Upper}
        };

        public BuiltInCategory Category => BuiltInCategory.OST_Levels;

        public IEnumerable<IReference> GetReferences(Element element, View view)
        {
            var level = element as Level;
            if (level == null)
                return Enumerable.Empty<IReference>();

            return new List<IReference>
            {
                new LevelLineReference(element, new Reference(element))
                {
                    // The line runs along the view's right direction at height level.Elevation,
                    // starting at x and y zero. For elevation 10 and right direction (1,0,0), the
                    // points are (0,0,10) and (1,0,10). Only the height comes from the level.
                    Direction = view.RightDirection,
                    Origin = XYZ.BasisZ * level.Elevation,
                    Points = new List<XYZ>
                    {
                        XYZ.BasisZ * level.Elevation,
                        XYZ.BasisZ * level.Elevation + view.RightDirection
                    },
                    Type = ElementReferenceType.CenterLine
                }
            };
        }

        public IEnumerable<IReference> GetReferences(Element element, View view, ElementReferenceType type)
        {
            // Only center-line requests produce a reference; other types give an empty sequence.
            return type == ElementReferenceType.CenterLine ? GetReferences(element, view) : Enumerable.Empty<IReference>();
        }
    }

    internal class LevelLineReference : LineReference
    {
        /// <summary>
        /// When base equality fails, this compares stable representations after
        /// StringData.LevelSuffix is stripped from the other reference.
        /// </summary>
        public override bool Equals(Reference other)
        {
            if (base.Equals(other))
                return true;

            string otherReference = other?.ConvertToStableRepresentation(Element.Document).Replace(StringData.LevelSuffix, string.Empty);
            return Reference.ConvertToStableRepresentation(Element.Document) == otherReference;
        }

        public LevelLineReference(Element element, Reference reference) : base(element, reference)
        {
        }

        public LevelLineReference(Element element, Reference reference, RevitLinkInstance revitLinkInstance) : base(element, reference, revitLinkInstance)
        {
        }
    }
}
