// Stand-in for Revit's Autodesk.Revit.UI.ExternalCommandData: what the host hands a command.
namespace Autodesk.Revit.UI
{
    public class ExternalCommandData
    {
        public UIApplication Application { get; set; }
    }
}
