// Stand-in for Revit's Autodesk.Revit.UI.UIApplication: the running host and its active document.
namespace Autodesk.Revit.UI
{
    public class UIApplication
    {
        public UIDocument ActiveUIDocument { get; set; }

        public Autodesk.Revit.ApplicationServices.Application Application { get; set; } = new Autodesk.Revit.ApplicationServices.Application();

        public event EventHandler<Autodesk.Revit.UI.Events.DialogBoxShowingEventArgs> DialogBoxShowing;

        public void PostCommand(RevitCommandId commandId) { }

        /// <summary>Opens a model: here the documents the host registered, by path.</summary>
        public Dictionary<string, UIDocument> OpenableDocuments { get; } = new Dictionary<string, UIDocument>();

        public UIDocument OpenAndActivateDocument(Autodesk.Revit.DB.ModelPath modelPath, Autodesk.Revit.DB.OpenOptions openOptions, bool detachAndPrompt)
        {
            if (!OpenableDocuments.TryGetValue(modelPath.Path, out var document))
                throw new Autodesk.Revit.Exceptions.InvalidOperationException($"The model {modelPath.Path} cannot be opened.");
            ActiveUIDocument = document;
            return document;
        }

        public UIDocument OpenAndActivateDocument(string fileName) => OpenAndActivateDocument(new Autodesk.Revit.DB.ModelPath(fileName), new Autodesk.Revit.DB.OpenOptions(), false);

        /// <summary>The handle of Revit's main window; the stand-in host has none.</summary>
        public IntPtr MainWindowHandle { get; set; } = IntPtr.Zero;
    }
}
