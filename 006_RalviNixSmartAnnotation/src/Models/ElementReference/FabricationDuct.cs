using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models.DimensionReference;

namespace RalviNix.SmartAnnotation.Models.ElementReference;

/// <summary>
/// Model class representing a Duct System by Fabrication.
/// This class is tailored for handling references to  Duct System by Fabrication within Revit.
/// </summary>
internal class FabricationDuct : FabricationPartReferences
{
    /// <summary>
    /// Gets the configured dimension references for the filter panel.
    /// </summary>
    public static IDimensionReferenceModel DimensionReferences => new DimensionReferenceModel
    {
        Title = "Fabrication",
        Category = BuiltInCategory.OST_FabricationDuctwork,
        Id = Guid.Parse("95a5b68e-b866-45c2-9fc8-c6e0ff91174b"),
        Placements = new List<DimensionPlacement> { DimensionPlacement.CenterLine, DimensionPlacement.Face}
    };

    /// <summary>
    /// Must match DimensionReferences.Category; the panel Title is the same as for containment.
    /// </summary>
    public override BuiltInCategory Category => BuiltInCategory.OST_FabricationDuctwork;
}
