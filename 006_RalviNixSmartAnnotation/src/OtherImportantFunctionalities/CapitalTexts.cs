/*
 * A Revit command that collects every TextNote in the active document and keeps those whose
 * formatted text is not fully all-caps. In one transaction it turns on the all-caps format for
 * each kept note. It returns Failed with a message when the document has no text notes, when none
 * need changing, or when any step throws.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using RalviNix.SmartAnnotation;
using GlobalStrings = RalviNix.SmartAnnotation.Enums_and_Id_s.GlobalStrings;
using Autodesk.Revit.Attributes;


namespace RalviNix.SmartAnnotation.OtherImportantFunctionalities
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CapitalTexts : IExternalCommand
    {
        public virtual Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            try
            {
                Document doc = commandData.Application.ActiveUIDocument.Document;

                // The collector spans the whole document, so notes in every view are included, not
                // just the active one.
                FilteredElementCollector col = new FilteredElementCollector(doc);
                col.OfClass(typeof(TextNote));
                if(col.GetElementCount() == 0)
                {
                    message = GlobalStrings.TextResources.CapitalTextsNoTextNotes();
                    return Result.Failed;
                }
                ElementSet texts = new ElementSet();
                foreach (Element e in col)
                {
                    TextNote tn = e as TextNote;

                    var formattedText = tn.GetFormattedText();
                    // Both partly capitalised and uncapitalised notes are queued, while fully
                    // all-caps notes are skipped so the transaction only touches notes that
                    // actually change.
                    if (formattedText.GetAllCapsStatus() != FormatStatus.All)
                    {
                        texts.Insert(tn);
                    }
                }

                // Returning Failed with a message ends the command without opening a transaction
                // that would change nothing.
                if (texts.IsEmpty)
                {
                    message = GlobalStrings.TextResources.CapitalTextsNothingToChange();
                    return Result.Failed;
                }

                using (Transaction trans = new Transaction(doc, GlobalStrings.TextResources.CapitalTextsTransactionName()))
                {
                    trans.Start();

                    foreach (TextNote tn in texts)
                    {

                        // The formatted text is read, switched to all caps and written back,
                        // because the change reaches the note only through SetFormattedText.
                        var formattedText = tn.GetFormattedText();
                        formattedText.SetAllCapsStatus(true);
                        tn.SetFormattedText(formattedText);
                    }
                    trans.Commit();
                }
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                // An exception raised inside the transaction leaves it uncommitted, and disposing
                // it through the using block rolls those changes back.
                message = ex.Message;
                return Result.Failed;
            }
        }
    }
}
