// Stand-in for Revit's Autodesk.Revit.ApplicationServices.Application: the running host application: the session's identity and tolerances.
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        public string VersionName { get; set; } = "Autodesk Revit 2024";
        public string Username { get; set; } = Environment.UserName;
        public double ShortCurveTolerance { get; set; } = 0.00256;
        public string SharedParametersFilename { get; set; } = string.Empty;
        public event EventHandler<DocumentChangedEventArgs> DocumentChanged;
        /// <summary>Tells the add-ins what a transaction changed (the host calls it).</summary>
        public void RaiseDocumentChanged(DocumentChangedEventArgs args) => DocumentChanged?.Invoke(this, args);
        public string LoginUserId { get; set; } = string.Empty;

        private readonly Autodesk.Revit.Creation.Application _create = new Autodesk.Revit.Creation.Application();

        public Autodesk.Revit.Creation.Application Create => _create;
        /// <summary>Reads the shared parameter file: "group" lines name groups, "param" lines name parameters (tab separated).</summary>
        public Autodesk.Revit.DB.DefinitionFile OpenSharedParameterFile() =>
            File.Exists(SharedParametersFilename) ? Autodesk.Revit.DB.DefinitionFile.Load(SharedParametersFilename) : null;
    }
}
