using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models.DimensionReference;

namespace RalviNix.SmartAnnotation.Models.ElementReference;

/// <summary>
/// Model class representing a reference to a data device.
/// This class extends <see cref="FamilyInstanceReference"/> and is specifically
/// tailored for handling references to a data device within Revit.
/// </summary>
internal class DataDevice : FamilyInstanceReference
{
    /// <summary>
    /// Gets the configured dimension references model for the filter panel.
    /// </summary>
    public static IDimensionReferenceModel DimensionReferences => new DimensionReferenceModel
    {
        Title = "Data Device",
        Category = BuiltInCategory.OST_DataDevices,
        Id = Guid.Parse("11c0e4f6-baad-441e-afaf-0428e8017e06"),
        Placements = new List<DimensionPlacement> { DimensionPlacement.CenterLine, DimensionPlacement.ObjectCenter }
    };

    /// <summary>
    /// Must match the Category of DimensionReferences so the filter panel entry maps to this model.
    /// </summary>
    public override BuiltInCategory Category => BuiltInCategory.OST_DataDevices;
}
