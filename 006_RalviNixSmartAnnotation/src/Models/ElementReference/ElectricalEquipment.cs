using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models.DimensionReference;

namespace RalviNix.SmartAnnotation.Models.ElementReference;

/// <summary>
/// Model class representing a reference to a electrical equipment.
/// This class extends <see cref="FamilyInstanceReference"/> and is specifically
/// tailored for handling references to a electrical equipment within Revit.
/// </summary>
internal class ElectricalEquipment : FamilyInstanceReference
{
    /// <summary>
    /// Gets the configured dimension references model for the filter panel.
    /// </summary>
    public static IDimensionReferenceModel DimensionReferences => new DimensionReferenceModel
    {
        Title = "Electrical Equipment",
        Category = BuiltInCategory.OST_ElectricalEquipment,
        Id = Guid.Parse("0f9a6ab1-78eb-4d14-a4ea-0e1f48f51ab7"),
        Placements = new List<DimensionPlacement> { DimensionPlacement.CenterLine, DimensionPlacement.ObjectCenter }
    };

    /// <summary>
    /// Must agree with DimensionReferences.Category for the filter panel.
    /// </summary>
    public override BuiltInCategory Category => BuiltInCategory.OST_ElectricalEquipment;
}
