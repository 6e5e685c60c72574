// Stand-in for Revit's Autodesk.Revit.DB.FabricationDimensionType: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum FabricationDimensionType
    {
        Standard = 0,
        Variable = 1,
        Calculated = 2
    }
}
