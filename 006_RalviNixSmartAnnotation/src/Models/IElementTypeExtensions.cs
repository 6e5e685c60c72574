/*
 * Decides whether a type is a fabrication type by looking up its category in a set built once, on
 * first use, from the repository's mechanical entries flagged Fabrication.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Repositories;

namespace RalviNix.SmartAnnotation.Models;

public static class IElementTypeExtensions
{
    /// <summary>
    /// Lazy delays reading the repository list until the first check and then reuses the same set
    /// for every later call.
    /// </summary>
    private static readonly Lazy<HashSet<BuiltInCategory>> _fabricationCategories = new(() =>
        ElementTypeRepository.MechanicalElementsList
            .Where(t => t.Fabrication)
            .Select(t => t.ElementCategory)
            .ToHashSet());

    /// <summary>
    /// A null type returns false; this overload uses the BuiltInCategory the interface already
    /// exposes.
    /// </summary>
    public static bool IsFabricationType(this IElementType elementType)
    {
        return
            elementType is not null
            && _fabricationCategories.Value.Contains(elementType.Category);
    }

    /// <summary>
    /// Checks whether the element type is a fabrication type.
    /// </summary>
    /// <param name="elementType"></param>
    /// <returns></returns>
    public static bool IsFabricationType(this ElementType elementType) =>
        elementType?.Category != null &&
        _fabricationCategories.Value.Contains(elementType.Category.ToBuiltInCategory());
}
