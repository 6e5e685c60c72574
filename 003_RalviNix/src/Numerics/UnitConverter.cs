/*
 * Thin wrappers over Revit's UnitUtils. Methods named To<Unit> convert a value from Revit's
 * internal units into that unit, and methods named ToInternal<Unit> convert a value given in that
 * unit into internal units. None of them check their input; the result is only the scaled value.
 */
using Autodesk.Revit.DB;

namespace Numerics
{
    internal static class UnitConverter
    {
        public static double ToFeetPerMinute(double d)
        {
            return UnitUtils.ConvertFromInternalUnits(d, UnitTypeId.FeetPerMinute);
        }

        /// <summary>
        /// Internal length is feet, so 1.0 becomes 12.0; the fractional unit affects only display
        /// formatting, not this numeric value.
        /// </summary>
        public static double ToFractionalInches(double d)
        {
            return UnitUtils.ConvertFromInternalUnits(d, UnitTypeId.FractionalInches);
        }

        public static double ToPoundsPerCubicFoot(double d)
        {
            return UnitUtils.ConvertFromInternalUnits(d, UnitTypeId.PoundsMassPerCubicFoot);
        }

        public static double ToFeetFractionalInches(double d)
        {
            return UnitUtils.ConvertFromInternalUnits(d, UnitTypeId.FeetFractionalInches);
        }

        public static double ToInternalInchesOfWater(double d)
        {
            return UnitUtils.ConvertToInternalUnits(d, UnitTypeId.InchesOfWater60DegreesFahrenheit);
        }

        public static double ToInchesOfWater(double d)
        {
            return UnitUtils.ConvertFromInternalUnits(d, UnitTypeId.InchesOfWater60DegreesFahrenheit);
        }

        /// <summary>
        /// Uses whatever unit the given FormatOptions carry, so the result follows a project or
        /// user display setting; format must not be null.
        /// </summary>
        public static double ToDisplayUnits(double d, FormatOptions format)
        {
            return UnitUtils.ConvertFromInternalUnits(d, format.GetUnitTypeId());
        }

        public static double ToInternalInchesOfWaterPer100Feet(double d)
        {
            return UnitUtils.ConvertToInternalUnits(d, UnitTypeId.InchesOfWater60DegreesFahrenheitPer100Feet);
        }

        /// <summary>
        /// Example: an internal length of 1.0 foot returns 304.8.
        /// </summary>
        public static double ToMillimeters(double d)
        {
            return UnitUtils.ConvertFromInternalUnits(d, UnitTypeId.Millimeters);
        }

        public static double ToMeters(double d)
        {
            return UnitUtils.ConvertFromInternalUnits(d, UnitTypeId.Meters);
        }

        public static double ToMetersPerSecond(double d)
        {
            return UnitUtils.ConvertFromInternalUnits(d, UnitTypeId.MetersPerSecond);
        }

        public static double ToInternalPascalsPerMeter(double d)
        {
            return UnitUtils.ConvertToInternalUnits(d, UnitTypeId.PascalsPerMeter);
        }

        /// <summary>
        /// This runs opposite to the To&lt;Unit&gt; methods: a value in pascals goes in, and an
        /// internal pressure value comes out.
        /// </summary>
        public static double ToInternalPascals(double d)
        {
            return UnitUtils.ConvertToInternalUnits(d, UnitTypeId.Pascals);
        }

        public static double ToKilogramsPerCubicMeter(double d)
        {
            return UnitUtils.ConvertFromInternalUnits(d, UnitTypeId.KilogramsPerCubicMeter);
        }
    }
}
