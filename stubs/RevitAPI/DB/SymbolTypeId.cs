// Stand-in for Revit's Autodesk.Revit.DB.SymbolTypeId: unit symbols.
namespace Autodesk.Revit.DB
{
    public static class SymbolTypeId
    {
        public static ForgeTypeId Custom { get; } = new ForgeTypeId("autodesk.unit.symbol:custom-1.0.0");
    }
}
