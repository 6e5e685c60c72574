using Autodesk.Revit.DB;

namespace RalviNix.SchematicTools.Views.ValueFormat
{
    /// <summary>
    /// Display of a velocity in the document's units.
    /// </summary>
    public class ScaledValueConverter : AbstractValueConvert
    {
        public ScaledValueConverter(Units units) : base(units, SpecTypeId.HvacVelocity)
        {
        }
    }
}
