// Stand-in for Revit's Autodesk.Revit.DB.UnitTypeId: the units the add-ins name.
namespace Autodesk.Revit.DB
{
    public static class UnitTypeId
    {
        public static ForgeTypeId Feet { get; } = new ForgeTypeId("autodesk.unit.unit:feet-1.0.1");
        public static ForgeTypeId FeetFractionalInches { get; } = new ForgeTypeId("autodesk.unit.unit:feetFractionalInches-1.0.0");
        public static ForgeTypeId FractionalInches { get; } = new ForgeTypeId("autodesk.unit.unit:fractionalInches-1.0.0");
        public static ForgeTypeId Inches { get; } = new ForgeTypeId("autodesk.unit.unit:inches-1.0.0");
        public static ForgeTypeId Meters { get; } = new ForgeTypeId("autodesk.unit.unit:meters-1.0.0");
        public static ForgeTypeId Millimeters { get; } = new ForgeTypeId("autodesk.unit.unit:millimeters-1.0.0");
        public static ForgeTypeId MetersPerSecond { get; } = new ForgeTypeId("autodesk.unit.unit:metersPerSecond-1.0.0");
        public static ForgeTypeId FeetPerMinute { get; } = new ForgeTypeId("autodesk.unit.unit:feetPerMinute-1.0.0");
        public static ForgeTypeId FeetPerSecond { get; } = new ForgeTypeId("autodesk.unit.unit:feetPerSecond-1.0.0");
        public static ForgeTypeId Pascals { get; } = new ForgeTypeId("autodesk.unit.unit:pascals-1.0.0");
        public static ForgeTypeId PascalsPerMeter { get; } = new ForgeTypeId("autodesk.unit.unit:pascalsPerMeter-1.0.0");
        public static ForgeTypeId InchesOfWater60DegreesFahrenheit { get; } = new ForgeTypeId("autodesk.unit.unit:inchesOfWater60DegreesFahrenheit-1.0.0");
        public static ForgeTypeId InchesOfWater60DegreesFahrenheitPer100Feet { get; } = new ForgeTypeId("autodesk.unit.unit:inchesOfWater60DegreesFahrenheitPer100Feet-1.0.0");
        public static ForgeTypeId KilogramsPerCubicMeter { get; } = new ForgeTypeId("autodesk.unit.unit:kilogramsPerCubicMeter-1.0.0");
        public static ForgeTypeId PoundsMassPerCubicFoot { get; } = new ForgeTypeId("autodesk.unit.unit:poundsMassPerCubicFoot-1.0.0");
        public static ForgeTypeId CubicMetersPerSecond { get; } = new ForgeTypeId("autodesk.unit.unit:cubicMetersPerSecond-1.0.1");
        public static ForgeTypeId CubicFeetPerMinute { get; } = new ForgeTypeId("autodesk.unit.unit:cubicFeetPerMinute-1.0.1");
        public static ForgeTypeId LitersPerSecond { get; } = new ForgeTypeId("autodesk.unit.unit:litersPerSecond-1.0.1");
        public static ForgeTypeId SquareMeters { get; } = new ForgeTypeId("autodesk.unit.unit:squareMeters-1.0.1");
        public static ForgeTypeId SquareFeet { get; } = new ForgeTypeId("autodesk.unit.unit:squareFeet-1.0.1");
        public static ForgeTypeId General { get; } = new ForgeTypeId("autodesk.unit.unit:general-1.0.1");
    }
}
