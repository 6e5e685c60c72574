/*
 * Decides whether a ribbon command is enabled by running checks in order and returning false at
 * the first that fails. A command is available only when the user is authenticated, a non-family
 * document is open and the active view is not a drafting, detail or section view.
 */
namespace RalviNix.SchematicTools
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using Serilog;

    public class CommandEnabler : IExternalCommandAvailability
    {
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            if (!Application.IsAuthenticated)
            {
                return false;
            }

            // The null-conditional chain also covers a null applicationData or a missing active UI
            // document.
            if (applicationData?.ActiveUIDocument?.Document == null)
            {
                return false;
            }

            if (applicationData.ActiveUIDocument.Document.IsFamilyDocument)
            {
                return false;
            }

            if (applicationData.ActiveUIDocument.ActiveView == null)
            {
                return false;
            }

            // The three view-type checks below read the same ActiveView.
            var viewDrafting = applicationData.ActiveUIDocument.ActiveView;
            if (viewDrafting?.ViewType == ViewType.DraftingView)
            {
                return false;
            }

            var viewSectionDetail = applicationData.ActiveUIDocument.ActiveView;
            if (viewSectionDetail?.ViewType == ViewType.Detail)
            {
                return false;
            }

            var viewSection = applicationData.ActiveUIDocument.ActiveView;
            if (viewSection?.ViewType == ViewType.Section)
            {
                return false;
            }

            return true;
        }
    }
}
