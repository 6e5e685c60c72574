/*
 * WPF converter for an optional maximum length: double.MaxValue stands for no limit and is shown
 * as an empty field, while other values are formatted and parsed with the given Units as length
 * text.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;
using System;
using System.Globalization;
using System.Windows.Data;

namespace RalviNix.SmartAnnotation.Services;

internal class MaxLengthValueConverter : IValueConverter
{
    private readonly Units _units;

    public MaxLengthValueConverter(Units units)
    {
        _units = units;
    }

    public object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
    {
        // A value within 0.001 of double.MaxValue, as judged by IsAlmostEqual, is displayed as
        // null and so as blank.
        if (value is double d && !d.IsAlmostEqual(double.MaxValue, 0.001))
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
        // Empty text converts back to double.MaxValue, so clearing the field removes the limit and
        // still survives a round trip.
        if (string.IsNullOrEmpty(str))
            return double.MaxValue;

        if (UnitFormatUtils.TryParse(_units, SpecTypeId.Length, str, out double d))
        {
            return d;
        }
        // Text that cannot be parsed as a length yields null.
        return null;
    }
}
