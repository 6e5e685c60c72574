// Stand-in for Revit's Autodesk.Revit.DB.LinkedFileStatus: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum LinkedFileStatus
    {
        Invalid = 0,
        NotFound = 1,
        Unloaded = 2,
        Loaded = 3,
        LocallyUnloaded = 4,
        InClosedWorkset = 5,
        Imported = 6,
        Internal = 7
    }
}
