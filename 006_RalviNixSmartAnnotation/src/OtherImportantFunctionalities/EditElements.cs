/*
 * Defines a manual-transaction Revit command that asks the user to pick an element and then copies
 * it once, beside the original, inside a single transaction. A private helper gathers every
 * non-type element whose category reports material quantities.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.OtherImportantFunctionalities
{

    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    //Post Modeling

    public class EditElements : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData,
       ref string message,
       ElementSet elements)
        {
            UIApplication uiapp = commandData.Application;
            Document doc = uiapp.ActiveUIDocument.Document;
            Selection selection = uiapp.ActiveUIDocument.Selection;

            TaskDialog.Show("Temp", "Select a duct to verify data is stored.");

            // Pressing Esc here makes PickObject throw OperationCanceledException, so the command
            // ends before anything is copied.
            Reference r = selection.PickObject(ObjectType.Element, "Select an element.");
            Element e = doc.GetElement(r);
            FamilyInstance fi = e as FamilyInstance;
            LocationPoint lc = e.Location as LocationPoint;
            XYZ point = lc?.Point;
            // CopyElement takes a translation vector, so the offset alone is passed: the copy of an
            // instance at (10,20,3) lands at (10.005,20.005,3), beside it.
            XYZ offSet = new XYZ(0.005, 0.005, 0);

            using (var tempTrans = new Transaction(doc, "TempDoubleCheck."))
            {
                tempTrans.Start("TempDoubleCheck.");
                // Offsets are in Revit's internal units of feet, so the copy sits about 0.06 inch
                // away in X and Y at the same height.
                ElementTransformUtils.CopyElement(doc, e.Id, offSet);
                tempTrans.Commit();
            }
            TaskDialog.Show("Temp", "Done...");
            return Result.Succeeded;
        }

        /// <summary>
        /// Elements with no category are skipped; the result keeps collector order and may be
        /// empty.
        /// </summary>
        private IList<Element> FamilyUtils(Document document)
        {
            var families = new List<Element>();

            var elementCollector = new FilteredElementCollector(document)
                .WhereElementIsNotElementType();

            foreach (Element e in elementCollector)
            {
                if (e.Category != null && e.Category.HasMaterialQuantities)
                {
                    families.Add(e);
                }
            }

            return families;
        }
    }
}
