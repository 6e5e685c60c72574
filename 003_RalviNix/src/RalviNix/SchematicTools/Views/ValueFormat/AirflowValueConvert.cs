using Autodesk.Revit.DB;

namespace RalviNix.SchematicTools.Views.ValueFormat
{
    /// <summary>
    /// Display of an air flow in the document's units.
    /// </summary>
    public class AirflowValueConvert : AbstractValueConvert
    {
        public AirflowValueConvert(Units units) : base(units, SpecTypeId.AirFlow)
        {
        }
    }
}
