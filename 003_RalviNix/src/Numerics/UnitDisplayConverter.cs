using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Views.ValueFormat;

namespace Numerics
{
    /// <summary>
    /// Display of a plain number in the document's units.
    /// </summary>
    public class UnitDisplayConverter : AbstractValueConvert
    {
        public UnitDisplayConverter(Units units) : base(units, SpecTypeId.Number)
        {
        }
    }
}
