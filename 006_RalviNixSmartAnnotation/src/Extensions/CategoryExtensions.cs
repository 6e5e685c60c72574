/*
 * Converts between Revit category objects and BuiltInCategory values, returning fallbacks instead
 * of nulls.
 */
using System;
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Extensions;

internal static class CategoryExtensions
{
    public static string GetTitle(this BuiltInCategory category, Document document)
        => Category.GetCategory(document, category)?.Name ?? category.ToString();

    public static BuiltInCategory ToBuiltInCategory(this Category? category)
    {
        // Null categories and values that are not named members of the enum both come back as
        // INVALID.
        if (category is null) return BuiltInCategory.INVALID;

        return Enum.IsDefined(typeof(BuiltInCategory), category.BuiltInCategory.ToString())
            ? category.BuiltInCategory
            : BuiltInCategory.INVALID;
    }
}
