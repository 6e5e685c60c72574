/*
 * Declares two dimension-reference descriptors for slabs, one for the lower surface and one for
 * the upper. Both share a category cast from a raw integer value. As an element reference model,
 * the class yields no references: both GetReferences overloads return an empty sequence for any
 * element, view or type.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Helpers;
using RalviNix.SmartAnnotation.Models.DimensionReference;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalviNix.SmartAnnotation.Models.ElementReference
{
    internal class Slab : IElementReferenceModel
    {
        private const BuiltInCategory SlabCategory = (BuiltInCategory)(-2003419);

        /// <summary>
        /// Each access builds a new descriptor. The lower and upper models differ only in title, id
        /// and placement.
        /// </summary>
        public static IDimensionReferenceModel LoweReferenceModel => new DimensionReferenceModel
        {
            Title = Labels.LowerSurfaceOfSlab,
            Category = SlabCategory,
            Id = Guid.Parse(Constants.Slab),
            Placements = new List<DimensionPlacement>
            {
                DimensionPlacement.Lower
            }
        };
        public static IDimensionReferenceModel UpperReferenceModel => new DimensionReferenceModel
        {
            Title = Labels.UpperSurfaceOfSlab,
            Category = SlabCategory,
            Id = Guid.Parse(Constants.Slab2),
            Placements = new List<DimensionPlacement>
            {
                DimensionPlacement.Upper
            }
        };

        public BuiltInCategory Category => SlabCategory;
        public IEnumerable<IReference> GetReferences(Element element, View view)
        {
            return Enumerable.Empty<IReference>();

        }

        public IEnumerable<IReference> GetReferences(Element element, View view, ElementReferenceType type)
        {
            return Enumerable.Empty<IReference>();

        }
    }
}
