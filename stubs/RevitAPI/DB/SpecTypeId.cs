// Stand-in for Revit's Autodesk.Revit.DB.SpecTypeId: the specs the add-ins name.
namespace Autodesk.Revit.DB
{
    public static class SpecTypeId
    {
        public static ForgeTypeId Length { get; } = new ForgeTypeId("autodesk.spec.aec:length-2.0.0");
        public static ForgeTypeId AirFlow { get; } = new ForgeTypeId("autodesk.spec.aec.hvac:airFlow-2.0.0");
        public static ForgeTypeId HvacRoughness { get; } = new ForgeTypeId("autodesk.spec.aec.hvac:roughness-2.0.0");
        public static ForgeTypeId HvacFriction { get; } = new ForgeTypeId("autodesk.spec.aec.hvac:friction-2.0.0");
        public static ForgeTypeId DuctSize { get; } = new ForgeTypeId("autodesk.spec.aec.hvac:ductSize-2.0.0");
        public static ForgeTypeId HvacVelocity { get; } = new ForgeTypeId("autodesk.spec.aec.hvac:velocity-2.0.0");
        public static ForgeTypeId HvacPressure { get; } = new ForgeTypeId("autodesk.spec.aec.hvac:pressure-2.0.0");
        public static ForgeTypeId HvacDensity { get; } = new ForgeTypeId("autodesk.spec.aec.hvac:density-2.0.0");
        public static ForgeTypeId Area { get; } = new ForgeTypeId("autodesk.spec.aec:area-2.0.0");
        public static ForgeTypeId Number { get; } = new ForgeTypeId("autodesk.spec.aec:number-2.0.0");
    }
}
