/*
 * Registers plumbing fixtures for dimensioning with a descriptor, built anew on each access, that
 * offers center-line, object-center, face and opening placements. The class reuses
 * FamilyInstanceReference for finding references and overrides only the reported category.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Helpers;
using RalviNix.SmartAnnotation.Models.DimensionReference;
using System;
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Models.ElementReference
{
    internal class PlumbingFixture : FamilyInstanceReference
    {
        public static IDimensionReferenceModel DimensionReferences => new DimensionReferenceModel
        {
            Title = Labels.PlumbingFixture,
            Category = BuiltInCategory.OST_PlumbingFixtures,
            Id = Guid.Parse(Constants.PlumbingFixture),
            Placements = new List<DimensionPlacement>
            { DimensionPlacement.CenterLine, DimensionPlacement.ObjectCenter, DimensionPlacement.Face, DimensionPlacement.Opening}
        };
        public override BuiltInCategory Category => BuiltInCategory.OST_PlumbingFixtures;
    }
}
