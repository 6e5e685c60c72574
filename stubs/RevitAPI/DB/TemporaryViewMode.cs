// Stand-in for Revit's Autodesk.Revit.DB.TemporaryViewMode: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum TemporaryViewMode
    {
        TemporaryHideIsolate = 1,
        RevealHiddenElements = 2,
        WorksharingDisplay = 3,
        TemporaryViewProperties = 4,
        RevealConstraints = 5
    }
}
