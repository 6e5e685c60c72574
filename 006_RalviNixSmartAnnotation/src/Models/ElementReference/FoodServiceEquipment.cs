/*
 * Applies the family-instance reference logic to food service equipment. The descriptor lists the
 * CenterLine and ObjectCenter placements. The base GetReferences without a type still returns face
 * references as well.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models.DimensionReference;
using System;
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Models.ElementReference
{
    internal class FoodServiceEquipment : FamilyInstanceReference
    {
        public override BuiltInCategory Category => BuiltInCategory.OST_FoodServiceEquipment;

        /// <summary>
        /// Rebuilt on every access, so each read gives a separate descriptor object with its own
        /// placement list.
        /// </summary>
        public static IDimensionReferenceModel DimensionReferences => new DimensionReferenceModel()
        {
            Title = ja.wn.Hl(),
            Category = BuiltInCategory.OST_FoodServiceEquipment,
            Id = Guid.Parse(ja.wn.JG()),
            Placements = new List<DimensionPlacement>
            {
                DimensionPlacement.CenterLine,
                DimensionPlacement.ObjectCenter
            }
        };
    }
}
