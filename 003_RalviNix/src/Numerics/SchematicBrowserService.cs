using Microsoft.Win32;

namespace Numerics
{
    /// <summary>
    /// File choice of the settings window: the family file of a symbol to import.
    /// </summary>
    internal class SchematicBrowserService
    {
        private readonly Autodesk.Revit.ApplicationServices.Application _application;

        public SchematicBrowserService(Autodesk.Revit.ApplicationServices.Application application)
        {
            _application = application;
        }

        /// <summary>
        /// The chosen .rfa file, or null when the dialog is cancelled.
        /// </summary>
        public string BrowseFamilyFile()
        {
            var dialog = new OpenFileDialog { Filter = "Revit family (*.rfa)|*.rfa", Title = _application.VersionName };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }
    }
}
