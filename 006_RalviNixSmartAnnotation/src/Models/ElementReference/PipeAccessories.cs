/*
 * Registers pipe accessories for dimensioning with a descriptor, built anew on each access, that
 * offers center-line and object-center placements. The class reuses FamilyInstanceReference for
 * finding references and overrides only the reported category.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Helpers;
using RalviNix.SmartAnnotation.Models.DimensionReference;
using System;
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Models.ElementReference
{
    internal class PipeAccessories : FamilyInstanceReference
    {
        public static IDimensionReferenceModel DimensionReferences => new DimensionReferenceModel
        {
            Title = Labels.PipeAccessories,
            Category = BuiltInCategory.OST_PipeAccessory,
            Id = Guid.Parse(Constants.PipeAccessories),
            Placements = new List<DimensionPlacement>
            { DimensionPlacement.CenterLine, DimensionPlacement.ObjectCenter}
        };
        public override BuiltInCategory Category => BuiltInCategory.OST_PipeAccessory;
    }
}
