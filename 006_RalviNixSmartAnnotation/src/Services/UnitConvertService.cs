/*
 * Reads the document's unit settings once at construction and hands them to every validation rule
 * and value converter it creates for length, maximum length and pipe size. Each of these objects
 * therefore formats and parses with the same units.
 */
using System.Windows.Controls;
using System.Windows.Data;

using Autodesk.Revit.DB;

using RalviNix.SmartAnnotation.Validation;

namespace RalviNix.SmartAnnotation.Services;

public class UnitConvertService
{
    private readonly Document _document;
    private readonly Units _units;
    public UnitConvertService(Document document)
    {
        _document = document;
        _units = document.GetUnits();
    }
    public ValidationRule LengthValidationRule()
    {
        return new LengthValidationRule(_units);
    }
    public IValueConverter LengthValueConverter()
    {
        return new LengthValueConverter(_units);
    }
    public IValueConverter MaxLengthValueConverter()
    {
        return new MaxLengthValueConverter(_units);
    }
    /// <summary>
    /// Returns the PipeSizeValeConverter type under its existing spelling, built on the same
    /// captured units.
    /// </summary>
    public IValueConverter PipeSizeValueConverter()
    {
        return new PipeSizeValeConverter(_units);
    }

    public ValidationRule PipeSizeValidationRule()
    {
        return new PipeSizeValidationRule(_units);
    }
}
