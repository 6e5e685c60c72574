/*
 * Ties a value converter to the HVAC roughness spec type with the given units; any conversion
 * logic comes from the base class.
 */
using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Views.ValueFormat;

namespace App.Spreadsheets
{
    internal class RoughnessValueConverter : AbstractValueConvert
    {
        public RoughnessValueConverter(Units units) : base(units, SpecTypeId.HvacRoughness)
        {
        }
    }
}
