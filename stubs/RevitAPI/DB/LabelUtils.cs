// Stand-in for Revit's Autodesk.Revit.DB.LabelUtils: user-visible names of ids.
namespace Autodesk.Revit.DB
{
    public static class LabelUtils
    {
        public static string GetLabelForSymbol(ForgeTypeId symbolTypeId) => symbolTypeId?.TypeId ?? string.Empty;
        public static string GetLabelFor(BuiltInCategory category) => category.ToString().Replace("OST_", string.Empty);
        public static string GetLabelFor(BuiltInParameter parameter) => parameter.ToString();
        public static string GetLabelForUnit(ForgeTypeId unitTypeId) => unitTypeId?.TypeId ?? string.Empty;
        public static string GetLabelForSpec(ForgeTypeId specTypeId) => specTypeId?.TypeId ?? string.Empty;
    }
}
