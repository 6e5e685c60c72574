// Stand-in for Revit's Autodesk.Revit.DB.Units: the document's units: format options (display unit) per spec.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Holds one FormatOptions per spec, seeded from the unit system. A spec not seeded here gets
    /// General options, where Revit gives options for every measurable spec and throws for other
    /// specs. The UnitType overload ignores its argument and always returns the Length options.
    /// </summary>
    public class Units
    {
        private readonly Dictionary<ForgeTypeId, FormatOptions> _formatOptions = new Dictionary<ForgeTypeId, FormatOptions>();

        public Units(UnitSystem unitSystem)
        {
            UnitSystem = unitSystem;
            var metric = unitSystem == UnitSystem.Metric;
            _formatOptions[SpecTypeId.Length] = new FormatOptions(metric ? UnitTypeId.Millimeters : UnitTypeId.FeetFractionalInches);
            _formatOptions[SpecTypeId.DuctSize] = new FormatOptions(metric ? UnitTypeId.Millimeters : UnitTypeId.FractionalInches);
            _formatOptions[SpecTypeId.PipeSize] = new FormatOptions(metric ? UnitTypeId.Millimeters : UnitTypeId.FractionalInches);
            _formatOptions[SpecTypeId.Angle] = new FormatOptions(UnitTypeId.Degrees);
            _formatOptions[SpecTypeId.AirFlow] = new FormatOptions(metric ? UnitTypeId.CubicMetersPerSecond : UnitTypeId.CubicFeetPerMinute);
            _formatOptions[SpecTypeId.HvacVelocity] = new FormatOptions(metric ? UnitTypeId.MetersPerSecond : UnitTypeId.FeetPerMinute);
            _formatOptions[SpecTypeId.HvacPressure] = new FormatOptions(metric ? UnitTypeId.Pascals : UnitTypeId.InchesOfWater60DegreesFahrenheit);
            _formatOptions[SpecTypeId.HvacFriction] = new FormatOptions(metric ? UnitTypeId.PascalsPerMeter : UnitTypeId.InchesOfWater60DegreesFahrenheitPer100Feet);
            _formatOptions[SpecTypeId.HvacRoughness] = new FormatOptions(metric ? UnitTypeId.Millimeters : UnitTypeId.Feet);
            _formatOptions[SpecTypeId.HvacDensity] = new FormatOptions(metric ? UnitTypeId.KilogramsPerCubicMeter : UnitTypeId.PoundsMassPerCubicFoot);
            _formatOptions[SpecTypeId.Area] = new FormatOptions(metric ? UnitTypeId.SquareMeters : UnitTypeId.SquareFeet);
        }

        public UnitSystem UnitSystem { get; }

        public FormatOptions GetFormatOptions(ForgeTypeId specTypeId) =>
            _formatOptions.TryGetValue(specTypeId, out var options) ? options : new FormatOptions(UnitTypeId.General);

        // The unit API before specs: UT_Length is the length spec.
        public FormatOptions GetFormatOptions(UnitType unitType) => GetFormatOptions(SpecTypeId.Length);

        public void SetFormatOptions(ForgeTypeId specTypeId, FormatOptions options) => _formatOptions[specTypeId] = options;
    }
}
