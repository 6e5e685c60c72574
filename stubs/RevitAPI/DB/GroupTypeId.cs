// Stand-in for Revit's Autodesk.Revit.DB.GroupTypeId: identifiers of parameter groups.
namespace Autodesk.Revit.DB
{
    public static class GroupTypeId
    {
        public static ForgeTypeId FabricationProductData => new ForgeTypeId("autodesk.parameter.group:fabricationProductData-1.0.0");
        public static ForgeTypeId Data => new ForgeTypeId("autodesk.parameter.group:data-1.0.0");
        public static ForgeTypeId Text => new ForgeTypeId("autodesk.parameter.group:text-1.0.0");
    }
}
