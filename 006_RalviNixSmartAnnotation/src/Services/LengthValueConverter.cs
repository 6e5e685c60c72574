/*
 * WPF value converter that shows a length double in Revit internal units as text formatted with
 * the given Units and a unit symbol, and parses edited text back to a length.
 */
using Autodesk.Revit.DB;
using System;
using System.Globalization;
using System.Windows.Data;

namespace RalviNix.SmartAnnotation.Services;

internal class LengthValueConverter : IValueConverter
{
    private readonly Units _units;

    public LengthValueConverter(Units units)
    {
        _units = units;
    }

    public object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
    {
        // Anything that is not a double, null included, converts to null.
        if (value is double d)
        {
            return UnitFormatUtils.Format(_units, SpecTypeId.Length, d, true, new FormatValueOptions
            {
                AppendUnitSymbol = true
            });
        }
        return null;
    }

    public object? ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo? culture)
    {
        var str = value?.ToString();
        // Empty or null text maps to 0.0, so clearing the field sets a zero length.
        if (string.IsNullOrEmpty(str))
            return 0.0;

        if (UnitFormatUtils.TryParse(_units, SpecTypeId.Length, str, out double d))
        {
            return d;
        }
        // Text that UnitFormatUtils cannot parse as a length yields null.
        return null;
    }
}
