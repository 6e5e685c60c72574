// Stand-in for Revit's Autodesk.Revit.DB.LabelUtils: user-visible names of ids.
namespace Autodesk.Revit.DB
{
    public static class LabelUtils
    {
        public static string GetLabelForSymbol(ForgeTypeId symbolTypeId) => symbolTypeId?.TypeId ?? string.Empty;
        /// <summary>
        /// Revit returns the localized display name; this stub returns the enum name without its
        /// OST_ prefix.
        /// </summary>
        public static string GetLabelFor(BuiltInCategory category) => category.ToString().Replace("OST_", string.Empty);
        public static string GetLabelFor(BuiltInParameter parameter) => parameter.ToString();
        public static string GetLabelFor(ForgeTypeId typeId) => typeId?.TypeId ?? string.Empty;
        public static string GetLabelFor(DisplayUnitType displayUnit) => displayUnit.ToUnitTypeId().TypeId;
        public static string GetSymbol(ForgeTypeId unitTypeId)
        {
            var id = unitTypeId?.TypeId ?? string.Empty;
            if (id.Contains("millimeters")) return "mm";
            if (id.Contains("centimeters")) return "cm";
            if (id.Contains("meters")) return "m";
            if (id.Contains("nches")) return "\"";
            if (id.Contains("degrees")) return "°";
            return "'";
        }
    }
}
