// Stand-in for Revit's Autodesk.Revit.UI.UIApplication: the running host and its active document.
namespace Autodesk.Revit.UI
{
    public class UIApplication
    {
        public UIDocument ActiveUIDocument { get; set; }

        public Autodesk.Revit.ApplicationServices.Application Application { get; set; } = new Autodesk.Revit.ApplicationServices.Application();

        public event EventHandler<Autodesk.Revit.UI.Events.DialogBoxShowingEventArgs> DialogBoxShowing;

        public void RaiseDialogBoxShowing(Autodesk.Revit.UI.Events.DialogBoxShowingEventArgs args) => DialogBoxShowing?.Invoke(this, args);

        /// <summary>The handle of Revit's main window; the stand-in host has none.</summary>
        public IntPtr MainWindowHandle { get; set; } = IntPtr.Zero;
    }
}
