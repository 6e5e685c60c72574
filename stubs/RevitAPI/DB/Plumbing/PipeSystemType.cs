// Stand-in for Revit's Autodesk.Revit.DB.Plumbing.PipeSystemType.
namespace Autodesk.Revit.DB.Plumbing
{
    public enum PipeSystemType
    {
        UndefinedSystemType = 0,
        SupplyHydronic = 7,
        ReturnHydronic = 8,
        Sanitary = 16,
        Vent = 17,
        DomesticHotWater = 18,
        DomesticColdWater = 19,
        FireProtectWet = 21,
        OtherPipe = 25,
    }
}
