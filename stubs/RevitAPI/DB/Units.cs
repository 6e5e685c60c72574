// Stand-in for Revit's Autodesk.Revit.DB.Units: the document's units: format options per spec.
namespace Autodesk.Revit.DB
{
    public class Units
    {
        private readonly Dictionary<ForgeTypeId, FormatOptions> _formatOptions = new Dictionary<ForgeTypeId, FormatOptions>();
        public Units(UnitSystem unitSystem)
        {
            UnitSystem = unitSystem;
        }
        public UnitSystem UnitSystem { get; }
        public FormatOptions GetFormatOptions(ForgeTypeId specTypeId) => _formatOptions.TryGetValue(specTypeId, out var options)
            ? options : new FormatOptions(UnitSystem == UnitSystem.Metric ? UnitTypeId.Millimeters : UnitTypeId.FeetFractionalInches);
        public void SetFormatOptions(ForgeTypeId specTypeId, FormatOptions options) => _formatOptions[specTypeId] = options;
    }
}
