// Stand-in for Revit's Autodesk.Revit.ApplicationServices.ControlledApplication: the application's events during startup.
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.ApplicationServices
{
    public class ControlledApplication
    {
        public event EventHandler<ApplicationInitializedEventArgs> ApplicationInitialized;

        /// <summary>Raised by the host once the application has finished initialising; the sender is the application.</summary>
        public void RaiseApplicationInitialized(Application application) =>
            ApplicationInitialized?.Invoke(application, new ApplicationInitializedEventArgs());

        public event EventHandler<DocumentChangedEventArgs> DocumentChanged;

        /// <summary>Tells the add-ins what a transaction changed (the host calls it).</summary>
        public void RaiseDocumentChanged(DocumentChangedEventArgs args) => DocumentChanged?.Invoke(this, args);
    }
}
