// Stand-in for Revit's Autodesk.Revit.UI.ContextualHelpType.
namespace Autodesk.Revit.UI
{
    public enum ContextualHelpType
    {
        None = 0,
        Url = 4,
        ChmFile = 3,
        ContextId = 1,
    }
}
