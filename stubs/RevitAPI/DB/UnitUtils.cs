// Stand-in for Revit's Autodesk.Revit.DB.UnitUtils: converts between Revit's internal units (feet, seconds, radians) and display units.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Converts by one table factor per unit, where internal equals display times factor (2 m gives
    /// 2 / 0.3048 ≈ 6.562 ft), and Convert passes through internal units. A null or unlisted unit
    /// gets factor 1.0 here and passes the value through unchanged, where Revit rejects it with an
    /// exception.
    /// </summary>
    public static class UnitUtils
    {
        // Value of one display unit in internal units (ft, ft/s, ft³/s, kg/(m·s²)=Pa kept as SI, kg/ft³, rad).
        private static readonly Dictionary<ForgeTypeId, double> Factors = new Dictionary<ForgeTypeId, double>
        {
            [UnitTypeId.Feet] = 1.0,
            [UnitTypeId.FeetFractionalInches] = 1.0,
            [UnitTypeId.FractionalInches] = 1.0 / 12.0,
            [UnitTypeId.Inches] = 1.0 / 12.0,
            [UnitTypeId.Meters] = 1.0 / 0.3048,
            [UnitTypeId.Centimeters] = 1.0 / 30.48,
            [UnitTypeId.Millimeters] = 1.0 / 304.8,
            [UnitTypeId.Degrees] = Math.PI / 180,
            [UnitTypeId.Radians] = 1.0,
            [UnitTypeId.MetersPerSecond] = 1.0 / 0.3048,
            [UnitTypeId.FeetPerSecond] = 1.0,
            [UnitTypeId.FeetPerMinute] = 1.0 / 60.0,
            [UnitTypeId.CubicFeetPerMinute] = 1.0 / 60.0,
            [UnitTypeId.CubicMetersPerSecond] = 1.0 / (0.3048 * 0.3048 * 0.3048),
            [UnitTypeId.LitersPerSecond] = 0.001 / (0.3048 * 0.3048 * 0.3048),
            [UnitTypeId.SquareFeet] = 1.0,
            [UnitTypeId.SquareMeters] = 1.0 / (0.3048 * 0.3048),
            // pressure: internal kg/(ft·s²); 1 Pa = 1 kg/(m·s²) = 0.3048 kg/(ft·s²)
            [UnitTypeId.Pascals] = 0.3048,
            [UnitTypeId.InchesOfWater60DegreesFahrenheit] = 248.84 * 0.3048,
            // friction: internal kg/(ft²·s²); 1 Pa/m = 0.3048² kg/(ft²·s²)
            [UnitTypeId.PascalsPerMeter] = 0.3048 * 0.3048,
            [UnitTypeId.InchesOfWater60DegreesFahrenheitPer100Feet] = 248.84 * 0.3048 / 100.0,
            // density: internal kg/ft³
            [UnitTypeId.KilogramsPerCubicMeter] = 0.3048 * 0.3048 * 0.3048,
            [UnitTypeId.PoundsMassPerCubicFoot] = 0.45359237,
            [UnitTypeId.General] = 1.0,
        };

        public static double ConvertFromInternalUnits(double value, ForgeTypeId unitTypeId) => value / Factor(unitTypeId);

        public static double ConvertToInternalUnits(double value, ForgeTypeId unitTypeId) => value * Factor(unitTypeId);

        public static double Convert(double value, ForgeTypeId currentUnitTypeId, ForgeTypeId desiredUnitTypeId) => ConvertFromInternalUnits(ConvertToInternalUnits(value, currentUnitTypeId), desiredUnitTypeId);

        public static double Convert(double value, DisplayUnitType currentDisplayUnit, DisplayUnitType desiredDisplayUnit) => Convert(value, currentDisplayUnit.ToUnitTypeId(), desiredDisplayUnit.ToUnitTypeId());

        public static bool IsMeasurableSpec(ForgeTypeId specTypeId) => specTypeId != null && specTypeId.TypeId.StartsWith("autodesk.spec.aec", StringComparison.Ordinal);

        private static double Factor(ForgeTypeId unitTypeId) =>
            unitTypeId != null && Factors.TryGetValue(unitTypeId, out var factor) ? factor : 1.0;
    }
}
