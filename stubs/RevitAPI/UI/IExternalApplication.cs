// Stand-in for Revit's Autodesk.Revit.UI.IExternalApplication: an add-in's start and shutdown.
namespace Autodesk.Revit.UI
{
    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }
}
