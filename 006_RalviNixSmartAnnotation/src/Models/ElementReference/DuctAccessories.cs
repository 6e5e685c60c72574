using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models.DimensionReference;

namespace RalviNix.SmartAnnotation.Models.ElementReference;

/// <summary>
/// Model class representing a reference to a Duct accessories.
/// This class extends <see cref="FamilyInstanceReference"/> and is specifically
/// tailored for handling references to Duct accessories within Revit.
/// </summary>
internal class DuctAccessories : FamilyInstanceReference
{
    /// <summary>
    /// Gets the configured dimension references model for the filter panel.
    /// </summary>
    public static IDimensionReferenceModel DimensionReferences => new DimensionReferenceModel
    {
        Title = "Duct Accessory",
        Category = BuiltInCategory.OST_DuctAccessory,
        Id = Guid.Parse("072e0fab-9015-4d41-8071-a1b732b8dad9"),
        Placements = new List<DimensionPlacement> { DimensionPlacement.CenterLine, DimensionPlacement.ObjectCenter, DimensionPlacement.Face, DimensionPlacement.Opening }
    };

    /// <summary>
    /// Must match DimensionReferences.Category; the panel model is rebuilt on each read.
    /// </summary>
    public override BuiltInCategory Category => BuiltInCategory.OST_DuctAccessory;
}
