/*
 * Narrows a collector to elements in any of the given categories through one multicategory filter,
 * and returns it so calls can chain.
 */
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Extensions
{
    internal static class ElementCollectorExtensions
    {
        public static FilteredElementCollector OfCategories(this FilteredElementCollector filter, params BuiltInCategory[] categories)
        {
            var multiCategoryFilter = new ElementMulticategoryFilter(categories);

            return filter.WherePasses(multiCategoryFilter);
        }
    }
}
