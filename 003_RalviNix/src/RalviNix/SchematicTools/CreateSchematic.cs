namespace RalviNix.SchematicTools
{
    using System.Collections.Generic;
    using System.Linq;
    using App.Spreadsheets;
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using Autodesk.Revit.UI.Selection;
    using RalviNix.SchematicTools.Models.Schematic.Graph;
    using RalviNix.SchematicTools.Properties;
    using RalviNix.SchematicTools.Views;
    using SchematicLayout;

    /// <summary>
    /// Ribbon command (gated by CommandEnabler): the user picks an element of a duct, pipe or
    /// fabrication system and the kind of schematic; the schematic opens in its window.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class CreateSchematic : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var uiDocument = commandData.Application.ActiveUIDocument;
            var document = uiDocument.Document;
            var filters = new List<ISchematicSelectionFilter>
            {
                new MechanicalSelectionFilter(),
                new PipeSystemSelectionFilter(),
                new MechanicalSelectionFilter2(),
            };

            Reference picked;
            try
            {
                // Aggregate needs a non-empty list, and here it has three filters. They are joined
                // with OR, so any element one filter allows can be picked. Escape throws
                // OperationCanceledException, which is answered as Cancelled.
                picked = uiDocument.Selection.PickObject(ObjectType.Element,
                    filters.Cast<ISelectionFilter>().Aggregate((all, filter) => all.CombineWithOr(filter)),
                    Resources.SelectElementMessage);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Cancelled;
            }

            var element = document.GetElement(picked.ElementId);
            // Only the schematic types of filters that accept the picked element are offered. A
            // type shared by several filters is listed once.
            var typeView = new SchematicTypeSelectView(filters.Where(f => f.AllowElement(element)).Select(f => f.SchematicType).Distinct().ToList());
            if (typeView.ShowDialog() != true)
            {
                return Result.Cancelled;
            }

            var schematic = GraphFactories.CreateSchematic(document, element.Id.IntegerValue, typeView.SelectedType);
            // Show is modeless, so Execute returns Succeeded while the window stays open.
            new SchematicWindow(document, uiDocument, schematic).Show();
            return Result.Succeeded;
        }
    }
}
