/*
 * Converts pipe sizes for WPF bindings between Revit's internal double values and text formatted
 * with the units passed in at construction.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Services;

internal class PipeSizeValeConverter : IValueConverter
{
    private readonly Units _units;
    public PipeSizeValeConverter(Units units)
    {
        _units = units;
    }
    public object? Convert(object value,
        Type targetType,
        object parameter,
        CultureInfo culture)
    {
        // Any value that is not a double, including null, yields null instead of text.
        if (value is double valueAsDouble)
        {
            // The true argument asks for editing-style formatting, and the options append the unit
            // symbol to the number.
            return UnitFormatUtils.Format(_units,
                SpecTypeId.PipeSize,
                valueAsDouble,
                true,
                new FormatValueOptions { AppendUnitSymbol = true });
        }
        return null;
    }

    public object? ConvertBack(object value,
        Type targetType,
        object parameter,
        CultureInfo culture)
    {
        var valueAsString = value?.ToString();
        // Empty or missing text becomes a size of zero rather than a parse failure.
        if (string.IsNullOrEmpty(valueAsString)) return 0.0;

        if (UnitFormatUtils.TryParse(_units,
            SpecTypeId.PipeSize,
            valueAsString,
            out var value1))
        {
            return value1;
        }
        // Text that the given units cannot parse yields null; no exception is thrown.
        return null;
    }
}
