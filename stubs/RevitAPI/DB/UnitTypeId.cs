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
    }
}
