// Stand-in for Revit's Autodesk.Revit.DB.Mechanical.DuctSystemType.
namespace Autodesk.Revit.DB.Mechanical
{
    public enum DuctSystemType
    {
        UndefinedSystemType = 0,
        SupplyAir = 1,
        ReturnAir = 2,
        ExhaustAir = 3,
        OtherAir = 4,
        Fitting = 5,
        Global = 6,
    }
}
