/*
 * Converts lengths from Revit's feet-and-fractional-inches unit into the length unit that the
 * document is set to display.
 */
using Autodesk.Revit.DB;
using static RalviNix.SchematicTools.Application;
using System;
using ConversionUtilities = Autodesk.Revit.DB.UnitUtils;

namespace Numerics
{
    internal class LengthConverter
    {
        private readonly Document _doc;
        private readonly Units _units;
        public LengthConverter(Document doc)
        {
            _doc = doc;
            _units = doc.GetUnits();
        }

        public double ConvertLength(double input)
        {
            // The format options are looked up on each call from the Units object read at
            // construction.
            FormatOptions formatOptions = _units.GetFormatOptions(SpecTypeId.Length);
            ForgeTypeId unitTypeId = formatOptions.GetUnitTypeId();

            // For example, if the document shows millimetres, an input of 1 returns 304.8.
            return ConversionUtilities.Convert(input, UnitTypeId.FeetFractionalInches, unitTypeId);
        }
    }
}
