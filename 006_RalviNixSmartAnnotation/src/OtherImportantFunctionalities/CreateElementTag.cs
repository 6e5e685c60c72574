/*
 * A Revit command that shows an instruction dialog and then asks the user to pick one element in
 * the active document. If the pick is a wall, it passes the wall to
 * TagCreation.CreateIndependentTag inside a transaction. Any other element shows an error dialog
 * and returns Failed.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using RalviNix.SmartAnnotation.Helpers;
using RalviNix.SmartAnnotation.Views;
using GlobalStrings = RalviNix.SmartAnnotation.Enums_and_Id_s.GlobalStrings;

namespace RalviNix.SmartAnnotation.OtherImportantFunctionalities
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CreateElementTag : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIApplication uiapp = commandData.Application;
            Document doc = uiapp.ActiveUIDocument.Document;
            Selection sel = uiapp.ActiveUIDocument.Selection;

            TaskDialog.Show(GlobalStrings.TextResources.TagCreationDialogTitle(), GlobalStrings.TextResources.TagCreationDialogText(), TaskDialogCommonButtons.Ok);

            // The pick accepts any element, so the wall check that follows is what limits the
            // command to walls.
            Reference r = sel.PickObject(ObjectType.Element, GlobalStrings.TextResources.TagCreationPickPrompt());
            Element e = doc.GetElement(r);
            // The pattern match both rejects non-walls and binds the picked element as a Wall for
            // the tag call.
            if (!(e is Wall element))
            {
                TaskDialog.Show(GlobalStrings.TextResources.TagCreationErrorTitle(), GlobalStrings.TextResources.TagCreationErrorText(), TaskDialogCommonButtons.Ok);
                return Result.Failed;
            }

            using(Transaction trans = new Transaction(doc, GlobalStrings.TextResources.TagCreationTransactionName()))
            {
                trans.Start();

                // The call runs between Start and Commit because creating the tag modifies the
                // document.
                TagCreation.CreateIndependentTag(doc, element);

                trans.Commit();
            }

            return Result.Succeeded;
        }
    }
}
