// Stand-in for Revit's Autodesk.Revit.UI.ContextualHelp: the F1 help of a ribbon item.
namespace Autodesk.Revit.UI
{
    public class ContextualHelp
    {
        public ContextualHelp(ContextualHelpType helpType, string helpPath)
        {
        }
    }
}
