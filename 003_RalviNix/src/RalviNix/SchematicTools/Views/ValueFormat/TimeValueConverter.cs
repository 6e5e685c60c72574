using Autodesk.Revit.DB;

namespace RalviNix.SchematicTools.Views.ValueFormat
{
    /// <summary>
    /// Display of a pressure loss in the document's units.
    /// </summary>
    public class TimeValueConverter : AbstractValueConvert
    {
        public TimeValueConverter(Units units) : base(units, SpecTypeId.HvacPressure)
        {
        }
    }
}
