using System;
using System.Globalization;
using System.Windows.Data;
using Autodesk.Revit.DB;
using Binding = System.Windows.Data.Binding;

namespace RalviNix.SchematicTools.Views.ValueFormat
{
    /// <summary>
    /// Shows a value held in Revit's internal units in the document's display unit of a spec, and
    /// turns typed text back into internal units; text that does not parse leaves the source as is.
    /// </summary>
    public abstract class AbstractValueConvert : IValueConverter
    {
        private readonly ForgeTypeId _unitTypeId;

        protected AbstractValueConvert(Units units, ForgeTypeId spec)
        {
            _unitTypeId = units.GetFormatOptions(spec).GetUnitTypeId();
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is double d ? Math.Round(UnitUtils.ConvertFromInternalUnits(d, _unitTypeId), 2).ToString(culture) : value;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            double.TryParse(value as string, NumberStyles.Float, culture, out var d)
                ? UnitUtils.ConvertToInternalUnits(d, _unitTypeId)
                : Binding.DoNothing;
    }
}
