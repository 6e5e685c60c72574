using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models.DimensionReference;

namespace RalviNix.SmartAnnotation.Models.ElementReference;

/// <summary>
/// Model class representing a containment System by Fabrication.
/// This class is tailored for handling references to containment System by Fabrication within Revit.
/// </summary>
internal class FabricationContainment : FabricationPartReferences
{
    /// <summary>
    /// Gets the configured dimension references for the filter panel.
    /// </summary>
    public static IDimensionReferenceModel DimensionReferences => new DimensionReferenceModel
    {
        Title = "Fabrication",
        Category = BuiltInCategory.OST_FabricationContainment,
        Id = Guid.Parse("f3babb58-ce4c-4049-a579-90bc7cd4c603"),
        Placements = new List<DimensionPlacement> { DimensionPlacement.CenterLine, DimensionPlacement.Face}
    };

    /// <summary>
    /// Must match DimensionReferences.Category; Title is shared with the fabrication duct model.
    /// </summary>
    public override BuiltInCategory Category => BuiltInCategory.OST_FabricationContainment;
}
