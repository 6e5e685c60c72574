// Stand-in for Revit's Autodesk.Revit.DB.UnitUtils: converts between internal units (feet, radians) and display units.
namespace Autodesk.Revit.DB
{
    public static class UnitUtils
    {
        private static double FactorOf(ForgeTypeId unit)
        {
            var id = unit?.TypeId ?? string.Empty;
            if (id.Contains("millimeters")) return 304.8;
            if (id.Contains("centimeters")) return 30.48;
            if (id.Contains("meters")) return 0.3048;
            if (id.Contains("nches")) return 12;
            if (id.Contains("degrees")) return 180 / Math.PI;
            return 1;
        }
        public static double ConvertFromInternalUnits(double value, ForgeTypeId unitTypeId) => value * FactorOf(unitTypeId);
        public static double ConvertToInternalUnits(double value, ForgeTypeId unitTypeId) => value / FactorOf(unitTypeId);
        public static double Convert(double value, ForgeTypeId currentUnitTypeId, ForgeTypeId desiredUnitTypeId) => ConvertFromInternalUnits(ConvertToInternalUnits(value, currentUnitTypeId), desiredUnitTypeId);
    }
}
