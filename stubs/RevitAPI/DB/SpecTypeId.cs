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
    }
}
