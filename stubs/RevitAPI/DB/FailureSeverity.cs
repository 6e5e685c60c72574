// Stand-in for Revit's Autodesk.Revit.DB.FailureSeverity: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum FailureSeverity
    {
        None = 0,
        Warning = 1,
        Error = 2,
        DocumentCorruption = 3
    }
}
