namespace RalviNix.SchematicTools
{
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using RalviNix.Authentication.Services;
    using RalviNix.Authentication.Views;
    using RalviNix.SchematicTools.Properties;
    using Numerics;

    /// <summary>
    /// Ribbon command: opens the update window, which checks the server and downloads a newer
    /// version.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class UpdateCommand : IExternalCommand
    {
        private static string CurrentVersion => typeof(UpdateCommand).Assembly.GetName().Version.ToString();

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var updateView = new UpdateView(AppResources.LoadIcon("nospace-logo.png") as System.Windows.Media.Imaging.BitmapImage,
                Resources.RevitProduct, CurrentVersion, Application.LoginUserId);
            updateView.ShowDialog();
            return Result.Succeeded;
        }

        /// <summary>
        /// Asks the server for a newer version and tells the user when there is one; started on a
        /// worker task at ApplicationInitialized.
        /// </summary>
        public static void ShowUpdateNotification(string loginUserId)
        {
            var newVersion = new UpdateService().GetNewVersion(Resources.RevitProduct, loginUserId, CurrentVersion).Result;
            if (newVersion == null)
                return;

            TaskDialog.Show(Resources.SchematicToolUpdateAvailable, string.Format(Resources.NewVersionAvailable, newVersion.Version));
        }
    }
}
