// Stand-in for Revit's Autodesk.Revit.DB.UnitTypeId: identifiers of the units the add-ins name.
namespace Autodesk.Revit.DB
{
    public static class UnitTypeId
    {
        public static ForgeTypeId Feet => new ForgeTypeId("autodesk.unit.unit:feet-1.0.1");
        public static ForgeTypeId FeetFractionalInches => new ForgeTypeId("autodesk.unit.unit:feetFractionalInches-1.0.0");
        public static ForgeTypeId Inches => new ForgeTypeId("autodesk.unit.unit:inches-1.0.1");
        public static ForgeTypeId FractionalInches => new ForgeTypeId("autodesk.unit.unit:fractionalInches-1.0.0");
        public static ForgeTypeId Millimeters => new ForgeTypeId("autodesk.unit.unit:millimeters-1.0.1");
        public static ForgeTypeId Centimeters => new ForgeTypeId("autodesk.unit.unit:centimeters-1.0.1");
        public static ForgeTypeId Meters => new ForgeTypeId("autodesk.unit.unit:meters-1.0.1");
        public static ForgeTypeId Degrees => new ForgeTypeId("autodesk.unit.unit:degrees-1.0.1");
        public static ForgeTypeId Radians => new ForgeTypeId("autodesk.unit.unit:radians-1.0.1");
        public static ForgeTypeId MetersPerSecond => new ForgeTypeId("autodesk.unit.unit:metersPerSecond-1.0.0");
        public static ForgeTypeId FeetPerMinute => new ForgeTypeId("autodesk.unit.unit:feetPerMinute-1.0.0");
        public static ForgeTypeId FeetPerSecond => new ForgeTypeId("autodesk.unit.unit:feetPerSecond-1.0.0");
        public static ForgeTypeId Pascals => new ForgeTypeId("autodesk.unit.unit:pascals-1.0.0");
        public static ForgeTypeId PascalsPerMeter => new ForgeTypeId("autodesk.unit.unit:pascalsPerMeter-1.0.0");
        public static ForgeTypeId InchesOfWater60DegreesFahrenheit => new ForgeTypeId("autodesk.unit.unit:inchesOfWater60DegreesFahrenheit-1.0.0");
        public static ForgeTypeId InchesOfWater60DegreesFahrenheitPer100Feet => new ForgeTypeId("autodesk.unit.unit:inchesOfWater60DegreesFahrenheitPer100Feet-1.0.0");
        public static ForgeTypeId KilogramsPerCubicMeter => new ForgeTypeId("autodesk.unit.unit:kilogramsPerCubicMeter-1.0.0");
        public static ForgeTypeId PoundsMassPerCubicFoot => new ForgeTypeId("autodesk.unit.unit:poundsMassPerCubicFoot-1.0.0");
        public static ForgeTypeId CubicMetersPerSecond => new ForgeTypeId("autodesk.unit.unit:cubicMetersPerSecond-1.0.1");
        public static ForgeTypeId CubicFeetPerMinute => new ForgeTypeId("autodesk.unit.unit:cubicFeetPerMinute-1.0.1");
        public static ForgeTypeId LitersPerSecond => new ForgeTypeId("autodesk.unit.unit:litersPerSecond-1.0.1");
        public static ForgeTypeId SquareMeters => new ForgeTypeId("autodesk.unit.unit:squareMeters-1.0.1");
        public static ForgeTypeId SquareFeet => new ForgeTypeId("autodesk.unit.unit:squareFeet-1.0.1");
        public static ForgeTypeId General => new ForgeTypeId("autodesk.unit.unit:general-1.0.1");
    }
}
