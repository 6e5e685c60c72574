/*
 * Defines a manual-transaction Revit command that asks the user to pick a tag and then a point,
 * and hands the tag and that point to a shared move routine. When the picked element is not an
 * independent tag, nothing is moved, yet the command still reports success.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace RalviNix.SmartAnnotation.OtherImportantFunctionalities
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    //Post Modeling

    public class ShowElementParamaters : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData,
       ref string message,
       ElementSet elements)
        {
            UIApplication uiapp = commandData.Application;
            Document doc = uiapp.ActiveUIDocument.Document;
            Selection selection = uiapp.ActiveUIDocument.Selection;

            TaskDialog.Show("Prepare to pick annotation.", "Select a Tag", TaskDialogCommonButtons.Ok);
            Reference r = selection.PickObject(ObjectType.Element, "Select an element.");
            Element e = doc.GetElement(r);
            IndependentTag idt = e as IndependentTag;

            TaskDialog.Show("Tag and Move.", "Select where you'd like to move tag.", TaskDialogCommonButtons.Ok);
            // The picked point is in model coordinates on the view's work plane and is passed
            // unchanged under the name moveVector.
            XYZ moveVector = selection.PickPoint();
            if(idt != null)GeneralMethods.MoveIndependentTag(idt, moveVector);
            return Result.Succeeded;
        }
    }
}
