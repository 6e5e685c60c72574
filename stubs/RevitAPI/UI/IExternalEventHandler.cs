// Stand-in for Revit's Autodesk.Revit.UI.IExternalEventHandler: work run when an ExternalEvent is raised.
namespace Autodesk.Revit.UI
{
    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);
        string GetName();
    }
}
