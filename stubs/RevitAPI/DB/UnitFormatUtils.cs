// Stand-in for Revit's Autodesk.Revit.DB.UnitFormatUtils: formats and parses values in the document units.
namespace Autodesk.Revit.DB
{
    public static class UnitFormatUtils
    {
        public static string Format(Units units, ForgeTypeId specTypeId, double value, bool forEditing) => Format(units, specTypeId, value, forEditing, new FormatValueOptions());
        public static string Format(Units units, ForgeTypeId specTypeId, double value, bool forEditing, FormatValueOptions options)
        {
            var format = options.FormatOptions ?? units.GetFormatOptions(specTypeId);
            var unit = format.GetUnitTypeId();
            var converted = UnitUtils.ConvertFromInternalUnits(value, unit);
            // Accuracy only picks a decimal count: 0.01 gives 2 digits, but 0.5 gives 0, so values
            // round to whole units where Revit rounds to halves.
            var digits = Math.Max(0, (int)Math.Round(-Math.Log10(format.Accuracy)));
            var text = Math.Round(converted, digits).ToString("0." + new string('#', Math.Max(1, digits)), System.Globalization.CultureInfo.InvariantCulture);
            return options.AppendUnitSymbol ? text + " " + LabelUtils.GetSymbol(unit) : text;
        }
        public static bool TryParse(Units units, ForgeTypeId specTypeId, string stringToParse, out double value)
        {
            value = 0;
            var text = (stringToParse ?? string.Empty).Trim();
            var number = new string(text.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-' || c == '+').ToArray());
            if (!double.TryParse(number, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var parsed))
                return false;
            value = UnitUtils.ConvertToInternalUnits(parsed, units.GetFormatOptions(specTypeId).GetUnitTypeId());
            return true;
        }
    }
}
