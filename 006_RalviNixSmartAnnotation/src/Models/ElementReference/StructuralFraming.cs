/*
 * Supplies dimension references for structural framing and offers only a center-line placement.
 * Both GetReferences overloads delegate to the GetLinearCenterLineReference extension, and the
 * type-filtered overload returns nothing for any type but CenterLine.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models.DimensionReference;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalviNix.SmartAnnotation.Models.ElementReference
{
    class StructuralFraming : IElementReferenceModel
    {
        /// <summary>
        /// A new model is built on each access; CenterLine is the only placement listed, matching
        /// the single reference kind produced below.
        /// </summary>
        public static IDimensionReferenceModel DimensionReferences
        {
            get => new DimensionReferenceModel
            {
                Title = Properties.Strings.Settings_Dimension_Category_CenterStructureFraming,
                Category = BuiltInCategory.OST_StructuralFraming,
                Id = Guid.Parse(Properties.Strings.DimensionTemplate_Structural_Framing),
                Placements = new List<DimensionPlacement>
                {
                    DimensionPlacement.CenterLine
                }
            };
        }
        
        public BuiltInCategory Category => BuiltInCategory.OST_StructuralFraming;
        public IEnumerable<IReference> GetReferences(Element element, View view)
        {
            return GetCenterLineReference(element, view);
        }

        public IEnumerable<IReference> GetReferences(Element element, View view, ElementReferenceType type)
        {
            if (type == ElementReferenceType.CenterLine) return GetCenterLineReference(element, view);
            return Enumerable.Empty<IReference>();
        }

        /// <summary>
        /// All geometry work is left to the extension, which is given the view.
        /// </summary>
        private IEnumerable<IReference> GetCenterLineReference(Element element, View view)
        {
            return element.GetLinearCenterLineReference(view);
        }
    }
}
