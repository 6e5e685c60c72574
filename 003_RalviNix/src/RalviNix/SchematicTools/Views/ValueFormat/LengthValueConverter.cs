using Autodesk.Revit.DB;

namespace RalviNix.SchematicTools.Views.ValueFormat
{
    /// <summary>
    /// Display of a length in the document's units.
    /// </summary>
    public class LengthValueConverter : AbstractValueConvert
    {
        public LengthValueConverter(Units units) : base(units, SpecTypeId.Length)
        {
        }
    }
}
