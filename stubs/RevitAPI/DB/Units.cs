// Stand-in for Revit's Autodesk.Revit.DB.Units: the display unit of each spec in a document.
namespace Autodesk.Revit.DB
{
    public class Units
    {
        private readonly Dictionary<ForgeTypeId, FormatOptions> _formats = new Dictionary<ForgeTypeId, FormatOptions>();

        public Units(UnitSystem unitSystem)
        {
            var metric = unitSystem == UnitSystem.Metric;
            _formats[SpecTypeId.Length] = new FormatOptions(metric ? UnitTypeId.Millimeters : UnitTypeId.FeetFractionalInches);
            _formats[SpecTypeId.DuctSize] = new FormatOptions(metric ? UnitTypeId.Millimeters : UnitTypeId.FractionalInches);
            _formats[SpecTypeId.AirFlow] = new FormatOptions(metric ? UnitTypeId.CubicMetersPerSecond : UnitTypeId.CubicFeetPerMinute);
            _formats[SpecTypeId.HvacVelocity] = new FormatOptions(metric ? UnitTypeId.MetersPerSecond : UnitTypeId.FeetPerMinute);
            _formats[SpecTypeId.HvacPressure] = new FormatOptions(metric ? UnitTypeId.Pascals : UnitTypeId.InchesOfWater60DegreesFahrenheit);
            _formats[SpecTypeId.HvacFriction] = new FormatOptions(metric ? UnitTypeId.PascalsPerMeter : UnitTypeId.InchesOfWater60DegreesFahrenheitPer100Feet);
            _formats[SpecTypeId.HvacRoughness] = new FormatOptions(metric ? UnitTypeId.Millimeters : UnitTypeId.Feet);
            _formats[SpecTypeId.HvacDensity] = new FormatOptions(metric ? UnitTypeId.KilogramsPerCubicMeter : UnitTypeId.PoundsMassPerCubicFoot);
            _formats[SpecTypeId.Area] = new FormatOptions(metric ? UnitTypeId.SquareMeters : UnitTypeId.SquareFeet);
        }

        public FormatOptions GetFormatOptions(ForgeTypeId specTypeId) =>
            _formats.TryGetValue(specTypeId, out var format) ? format : new FormatOptions(UnitTypeId.General);

        public void SetFormatOptions(ForgeTypeId specTypeId, FormatOptions options) => _formats[specTypeId] = options;
    }
}
