// Stand-in for Revit's Autodesk.Revit.DB.FormatStatus: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum FormatStatus
    {
        None = 0,
        Mixed = 1,
        All = 2
    }
}
