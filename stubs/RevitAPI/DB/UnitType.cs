// Stand-in for Revit's Autodesk.Revit.DB.UnitType (the unit API before specs): the kind of value whose format is asked for.
namespace Autodesk.Revit.DB
{
    public enum UnitType
    {
        UT_Length
    }
}
