using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models.DimensionReference;

namespace RalviNix.SmartAnnotation.Models.ElementReference;

/// <summary>
/// Model class representing a reference to an air terminal.
/// This class extends <see cref="FamilyInstanceReference"/> and is specifically
/// tailored for handling references to air terminals within Revit.
/// </summary>
internal class AirTerminal : FamilyInstanceReference
{
    /// <summary>
    /// Gets the configured dimension references model for the filter panel.
    /// </summary>
    public static IDimensionReferenceModel DimensionReferences => new DimensionReferenceModel
    {
        Title = "Air Terminal",
        Category = BuiltInCategory.OST_DuctTerminal,
        Id = Guid.Parse("dd9f8b05-cdde-40de-9ebb-f730d995d9cc"),
        Placements = new List<DimensionPlacement> { DimensionPlacement.CenterLine, DimensionPlacement.ObjectCenter, DimensionPlacement.Face, DimensionPlacement.Opening }
    };

    /// <summary>
    /// The same category must also be used in the filter panel model above, so that the panel entry
    /// and this reference model match.
    /// </summary>
    public override BuiltInCategory Category => BuiltInCategory.OST_DuctTerminal;
}
