// Stand-in for Revit's Autodesk.Revit.DB.FabricationDimensionUnitType: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum FabricationDimensionUnitType
    {
        Various = 0,
        Text = 1,
        Length = 2,
        Angle = 3,
        LinearUnits = 4,
        AngularUnits = 5
    }
}
