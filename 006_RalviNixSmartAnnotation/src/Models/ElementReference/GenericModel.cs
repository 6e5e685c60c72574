/*
 * Applies the family-instance reference logic to generic models. Its descriptor lists the most
 * placements here: CenterLine, ObjectCenter, Face and Opening. The first three match reference
 * types that the base class's typed GetReferences can produce.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models.DimensionReference;
using System;
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Models.ElementReference
{
    internal class GenericModel : FamilyInstanceReference
    {
        public override BuiltInCategory Category => BuiltInCategory.OST_GenericModel;

        /// <summary>
        /// Rebuilt on every access. The order of the placement list is kept as written.
        /// </summary>
        public static IDimensionReferenceModel DimensionReferences => new DimensionReferenceModel()
        {
            Title = ja.wn.Hv(),
            Category = BuiltInCategory.OST_GenericModel,
            Id = Guid.Parse(ja.wn.Jg()),
            Placements = new List<DimensionPlacement>
            {
                DimensionPlacement.CenterLine,
                DimensionPlacement.ObjectCenter,
                DimensionPlacement.Face,
                DimensionPlacement.Opening
            }
        };
    }
}
