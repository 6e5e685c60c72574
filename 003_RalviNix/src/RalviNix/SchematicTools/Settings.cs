namespace RalviNix.SchematicTools
{
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using RalviNix.SchematicTools.ExternalEvents;
    using RalviNix.SchematicTools.Views;

    /// <summary>
    /// Ribbon command (gated by CommandEnabler): opens the modeless settings window of the active
    /// document.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class Settings : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var uiDocument = commandData.Application.ActiveUIDocument;
            SettingView.CreateInstance(uiDocument.Document, uiDocument, new ExternalEventsToolbox()).ShowWindow();
            return Result.Succeeded;
        }
    }
}
