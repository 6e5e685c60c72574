using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models.DimensionReference;

namespace RalviNix.SmartAnnotation.Models.ElementReference;

/// <summary>
/// Model class representing a conduit element.
/// This class is tailored for handling references to conduit within Revit.
/// </summary>
internal class Conduit : IElementReferenceModel
{
    /// <summary>
    /// Gets the configured dimension references for the filter panel.
    /// </summary>
    public static IDimensionReferenceModel DimensionReferences => new DimensionReferenceModel
    {
        Title = "Conduit",
        Category = BuiltInCategory.OST_Conduit,
        Id = Guid.Parse("6d6cacf8-52cf-4cef-a6bd-bb4a01cfa7ee"),
        Placements = new List<DimensionPlacement> { DimensionPlacement.CenterLine}
    };
    
    /// <summary>
    /// This must match the category of the filter panel model; only centre lines are offered.
    /// </summary>
    public BuiltInCategory Category => BuiltInCategory.OST_Conduit;

    /// <summary>
    /// Conduits expose only their centre line, with no face references.
    /// </summary>
    public IEnumerable<IReference> GetReferences(Element element, View view)
    {
        return GetCenterLineReference(element, view);
    }
    
    /// <summary>
    /// Retrieves the local reference of the specified linear element  (Cable Tray and Conduit) in the given view.
    /// </summary>
    /// <param name="element">The linear element for which the local reference is to be retrieved.</param>
    /// <param name="view">The view in which the element is displayed.</param>
    /// <returns>
    /// An instance of <see cref="ILineReference"/> representing the local reference (center line) of the specified element in the given view.
    /// </returns>
    private IEnumerable<IReference> GetCenterLineReference(Element element, View view)
    {
        return element.GetLinearCenterLineReference(view);
    }
    
    public IEnumerable<IReference> GetReferences(Element element, View view, ElementReferenceType type)
    {
        // Any type other than CenterLine gives an empty result, not an exception.
        return type == ElementReferenceType.CenterLine ? GetCenterLineReference(element, view) : [];
    }
}
