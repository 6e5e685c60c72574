// Stand-in for Revit's Autodesk.Revit.DB.Events.ApplicationInitializedEventArgs.
namespace Autodesk.Revit.DB.Events
{
    public class ApplicationInitializedEventArgs : EventArgs
    {
    }
}
