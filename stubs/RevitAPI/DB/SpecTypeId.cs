// Stand-in for Revit's Autodesk.Revit.DB.SpecTypeId: identifiers of the specs the add-ins name.
namespace Autodesk.Revit.DB
{
    public static class SpecTypeId
    {
        public static ForgeTypeId Length => new ForgeTypeId("autodesk.spec.aec:length-2.0.0");
        public static ForgeTypeId PipeSize => new ForgeTypeId("autodesk.spec.aec.piping:pipeSize-2.0.0");
        public static ForgeTypeId DuctSize => new ForgeTypeId("autodesk.spec.aec.hvac:ductSize-2.0.0");
        public static ForgeTypeId Angle => new ForgeTypeId("autodesk.spec.aec:angle-2.0.0");
        public static ForgeTypeId Number => new ForgeTypeId("autodesk.spec:number-2.0.0");
        public static class String
        {
            public static ForgeTypeId Text => new ForgeTypeId("autodesk.spec:spec.string-2.0.0");
        }
        public static ForgeTypeId AirFlow => new ForgeTypeId("autodesk.spec.aec.hvac:airFlow-2.0.0");
        public static ForgeTypeId HvacRoughness => new ForgeTypeId("autodesk.spec.aec.hvac:roughness-2.0.0");
        public static ForgeTypeId HvacFriction => new ForgeTypeId("autodesk.spec.aec.hvac:friction-2.0.0");
        public static ForgeTypeId HvacVelocity => new ForgeTypeId("autodesk.spec.aec.hvac:velocity-2.0.0");
        public static ForgeTypeId HvacPressure => new ForgeTypeId("autodesk.spec.aec.hvac:pressure-2.0.0");
        public static ForgeTypeId HvacDensity => new ForgeTypeId("autodesk.spec.aec.hvac:density-2.0.0");
        public static ForgeTypeId Area => new ForgeTypeId("autodesk.spec.aec:area-2.0.0");
    }
}
