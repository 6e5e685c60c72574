using Autodesk.Revit.DB;

namespace Numerics
{
    /// <summary>
    /// User-visible names of the categories of the symbol settings.
    /// </summary>
    internal static class CategoryLabelUtils
    {
        public static string GetLabelFor(BuiltInCategory category) => LabelUtils.GetLabelFor(category);
    }
}
