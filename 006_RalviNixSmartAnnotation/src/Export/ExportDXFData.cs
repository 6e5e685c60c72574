/*
 * Exports the active view to a DXF file inside one transaction. It temporarily isolates the
 * current selection, writes fixed parts-visibility, discipline and detail-level values onto the
 * view, and exports with a fixed option set. It then writes back the prior values, ends the
 * isolation and restores the selection before committing. While the export runs, a dialog handler
 * is attached so one matching task dialog gets an overridden result, and it is detached again in
 * the finally block. Errors are logged and the method returns false.
 */
namespace RalviNix.SmartAnnotation.Export
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using Autodesk.Revit.UI.Events;
    using Serilog;
    using System;
    using System.Collections.Generic;
    using System.IO;

    public class ExportDXFData
    {
        public bool Export(Document doc, UIDocument uiDocument, string exportFolder, string exportFileName)
        {
            // The folder is created before the try block, so a failure here goes to the caller
            // instead of being logged.
            if (!Directory.Exists(exportFolder))
                Directory.CreateDirectory(exportFolder);

            bool res = false;
            try
            {
                // The handler is subscribed before the export call so it is in place when the
                // dialog is raised during the export.
                uiDocument.Application.DialogBoxShowing += OnDialogBoxShowing;
                using (Transaction t = new Transaction(doc, IdlingSmartArrangerTimerTag.CreateTemporaryTransactionNameFor3DExport()))
                {
                    t.Start();
                    // The selection is kept so it can be isolated now and selected again once the
                    // export is done.
                    var selectedIds = uiDocument.Selection.GetElementIds();
                    doc.ActiveView.IsolateElementsTemporary(selectedIds);

                    IList<ElementId> viewsToExport = new List<ElementId>();

                    uiDocument.Selection.SetElementIds(new List<ElementId>());

                    // The original integer values are read first so the same values can be written
                    // back after the export.
                    var discipline = doc.ActiveView.get_Parameter(BuiltInParameter.VIEW_DISCIPLINE).AsInteger();
                    var detailLevel = doc.ActiveView.get_Parameter(BuiltInParameter.VIEW_DETAIL_LEVEL).AsInteger();
                    var partsVisibility = doc.ActiveView.get_Parameter(BuiltInParameter.VIEW_PARTS_VISIBILITY).AsInteger();

                    doc.ActiveView.get_Parameter(BuiltInParameter.VIEW_PARTS_VISIBILITY).Set(2);
                    doc.ActiveView.get_Parameter(BuiltInParameter.VIEW_DISCIPLINE).Set(2);
                    doc.ActiveView.get_Parameter(BuiltInParameter.VIEW_DETAIL_LEVEL).Set((int)ViewDetailLevel.Fine);

                    viewsToExport.Add(doc.ActiveView.Id);

                    var options = ConfigDXFOptions();
                    // This result is what the method returns; if anything throws, res stays false.
                    res = doc.Export(exportFolder, exportFileName, viewsToExport, options);

                    doc.ActiveView.get_Parameter(BuiltInParameter.VIEW_PARTS_VISIBILITY).Set(partsVisibility);
                    doc.ActiveView.get_Parameter(BuiltInParameter.VIEW_DISCIPLINE).Set(discipline);
                    doc.ActiveView.get_Parameter(BuiltInParameter.VIEW_DETAIL_LEVEL).Set(detailLevel);

                    // Ends the temporary isolation made from the saved selection.
                    doc.ActiveView.DisableTemporaryViewMode(TemporaryViewMode.TemporaryHideIsolate);
                    uiDocument.Selection.SetElementIds(selectedIds);

                    t.Commit();
                }
            }
            catch (Exception ex)
            {
                // The exception is swallowed here, so callers can only detect failure through the
                // false return value.
                Log.Logger.Error(ex, ExportExceptionsMessages.ExportError);
            }
            finally
            {
                uiDocument.Application.DialogBoxShowing -= OnDialogBoxShowing;
            }
            return res;
        }

        /// <summary>
        /// Builds a new options object on every call with fixed settings, including exact text,
        /// foot units and view-scaled line types.
        /// </summary>
        private DXFExportOptions ConfigDXFOptions()
        {
            var options = new DXFExportOptions();
            options.LayerMapping = IdlingSmartArrangerTimerTag.LayerMapping_DefaultETB_export_layer_table;
            options.PropOverrides = PropOverrideMode.ByEntity;
            options.ExportingAreas = true;
            options.ExportOfSolids = SolidGeometry.Polymesh;
            options.Colors = ExportColorMode.IndexColors;
            options.FileVersion = ACADVersion.R2018;
            options.LineScaling = LineScaling.ViewScale;
            options.LinetypesFileName = IdlingSmartArrangerTimerTag.EmbededCivil3DLinesType;
            options.MarkNonplotLayers = false;
            options.NonplotSuffix = IdlingSmartArrangerTimerTag.MarkNonplotSuffix;
            options.SharedCoords = false;
            options.TargetUnit = ExportUnit.Foot;
            options.TextTreatment = TextTreatment.Exact;
            return options;
        }

        /// <summary>
        /// Enable the option to automatically confirm the DXF File Already Exists dialog box.
        /// </summary>
        /// <param name="sender">Host</param>
        /// <param name="args">Host Arguments</param>
        private void OnDialogBoxShowing(object sender, DialogBoxShowingEventArgs args)
        {
            // Only a task dialog whose id equals the stored constant is answered; every other
            // dialog shows as usual.
            if (args is TaskDialogShowingEventArgs dialog && dialog.DialogId.Equals(IdlingSmartArrangerTimerTag._DXF_Export_file_already_exists_____))
            {
                args.OverrideResult(1002);
            }
        }
    }
}
