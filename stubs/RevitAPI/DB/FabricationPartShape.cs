// Stand-in for Revit's Autodesk.Revit.DB.FabricationPartShape: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum FabricationPartShape
    {
        Round = 0,
        Rectangular = 1,
        Oval = 2
    }
}
