using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models.DimensionReference;

namespace RalviNix.SmartAnnotation.Models.ElementReference;

/// <summary>
/// Model class representing a reference to a electrical fixture.
/// This class extends <see cref="FamilyInstanceReference"/> and is specifically
/// tailored for handling references to a electrical fixture within Revit.
/// </summary>
internal class ElectricalFixture : FamilyInstanceReference
{
    /// <summary>
    /// Gets the configured dimension references model for the filter panel.
    /// </summary>
    public static IDimensionReferenceModel DimensionReferences => new DimensionReferenceModel
    {
        Title = "Electrical Fixture",
        Category = BuiltInCategory.OST_ElectricalFixtures,
        Id = Guid.Parse("09d010bf-1fc2-460f-9a12-b16a23633e55"),
        Placements = new List<DimensionPlacement> { DimensionPlacement.CenterLine, DimensionPlacement.ObjectCenter }
    };

    /// <summary>
    /// Must agree with DimensionReferences.Category for the filter panel.
    /// </summary>
    public override BuiltInCategory Category => BuiltInCategory.OST_ElectricalFixtures;
}
