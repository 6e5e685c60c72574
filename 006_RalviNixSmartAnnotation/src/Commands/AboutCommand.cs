/*
 * Revit command that shows the About window modally, fed two identity strings from the running
 * Revit application, and reports success once the window closes.
 */
using System.Data.SqlTypes;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RalviNix.SmartAnnotation.Views;

namespace RalviNix.SmartAnnotation.Commands
{
    [Transaction(TransactionMode.Manual)]
    public class AboutCommand:IExternalCommand
    {

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var userName = commandData.Application.Application.LoginUserId;
            var computerName = commandData.Application.Application.Username;
            // LoginUserId goes in as the first constructor argument and Username as the second.
            var aboutWindow = new About(userName, computerName);
            aboutWindow.ShowDialog();
            return Result.Succeeded;
        }
    }
}
