// Stand-in for Revit's Autodesk.Revit.UI.UIApplication: the running host and its active document.
namespace Autodesk.Revit.UI
{
    public class UIApplication
    {
        public UIDocument ActiveUIDocument { get; set; }
        public ApplicationServices.Application Application { get; set; } = new ApplicationServices.Application();
        public IntPtr MainWindowHandle { get; set; } = IntPtr.Zero;
    }
}
