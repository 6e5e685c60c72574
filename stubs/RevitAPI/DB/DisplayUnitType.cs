// Stand-in for Revit's Autodesk.Revit.DB.DisplayUnitType (the unit API before unit ids): a display unit, mapped to its unit id.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Only seven members here, numbered in declaration order, so their integer values need not
    /// match Revit's enum.
    /// </summary>
    public enum DisplayUnitType
    {
        DUT_GENERAL,
        DUT_DECIMAL_FEET,
        DUT_FEET_FRACTIONAL_INCHES,
        DUT_FRACTIONAL_INCHES,
        DUT_METERS,
        DUT_CENTIMETERS,
        DUT_MILLIMETERS
    }

    internal static class DisplayUnitTypes
    {
        private static readonly Dictionary<DisplayUnitType, ForgeTypeId> UnitTypeIds = new Dictionary<DisplayUnitType, ForgeTypeId>
        {
            [DisplayUnitType.DUT_GENERAL] = UnitTypeId.General,
            [DisplayUnitType.DUT_DECIMAL_FEET] = UnitTypeId.Feet,
            [DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES] = UnitTypeId.FeetFractionalInches,
            [DisplayUnitType.DUT_FRACTIONAL_INCHES] = UnitTypeId.FractionalInches,
            [DisplayUnitType.DUT_METERS] = UnitTypeId.Meters,
            [DisplayUnitType.DUT_CENTIMETERS] = UnitTypeId.Centimeters,
            [DisplayUnitType.DUT_MILLIMETERS] = UnitTypeId.Millimeters,
        };

        public static ForgeTypeId ToUnitTypeId(this DisplayUnitType unit) => UnitTypeIds[unit];

        public static DisplayUnitType ToDisplayUnitType(this ForgeTypeId unitTypeId) =>
            UnitTypeIds.FirstOrDefault(pair => pair.Value.Equals(unitTypeId)).Key;
    }
}
