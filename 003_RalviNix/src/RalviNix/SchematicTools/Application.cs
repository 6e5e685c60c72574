/*
 * Plugs into Revit as an external application. On startup it hooks the ApplicationInitialized
 * event and the AppDomain's unhandled-exception event, sets up a rolling file logger and builds a
 * ribbon panel. Once Revit has finished initializing, the handler stores the tolerance and user
 * details in static properties and starts an update notification in the background. It then checks
 * authentication and shows the activation button only while the user is unauthenticated.
 * CommandEnabler reads the static IsAuthenticated to grey out commands, and
 * AccountController.OnAuthenticated updates that flag later.
 */
namespace RalviNix.SchematicTools
{
    using Autodesk.Revit.ApplicationServices;
    using Autodesk.Revit.DB.Events;
    using Autodesk.Revit.UI;
    using RalviNix.Authentication.Controllers;
    using RalviNix.SchematicTools.Properties;
    using Numerics;
    using SchematicLayout;
    using Serilog;
    using System;
    using System.Configuration;
    using System.IO;
    using System.Reflection;
    using System.Threading.Tasks;
    using System.Windows.Media.Imaging;

    using ILogger = Serilog.ILogger;

    public class Application : IExternalApplication
    {
        /// <summary>
        /// Every PushButtonData gets this path, so Revit loads each command type from this
        /// assembly.
        /// </summary>
        private readonly string _assemblyPath;
        private readonly string _className;
        /// <summary>
        /// This and the three properties below keep their defaults (0, null, false) until
        /// ControlledApplicationInitialized runs, so commands stay disabled until then.
        /// </summary>
        public static double ShortCurveTolerance { get; set; }
        public static string LoginUserId { get; private set; }
        public static string UserName { get; private set; }
        public static bool IsAuthenticated { get; private set; }
        public static ILogger Logger { get; private set; }
        private PushButton authenticationButton;
        public Application()
        {
            this._assemblyPath = System.Reflection.Assembly.GetExecutingAssembly().Location;

            // Command names are appended to this prefix to form full type names. For example, an
            // assembly named RalviNix plus "CreateSchematic" gives
            // "RalviNix.SchematicTools.CreateSchematic". These names only resolve when the
            // assembly name matches the root namespace.
            this._className = GetType().Assembly.GetName().Name + ".SchematicTools.";
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            (Logger as IDisposable)?.Dispose();

            return Result.Succeeded;
        }

        public Result OnStartup(UIControlledApplication application)
        {
            // Values such as ShortCurveTolerance and the login user are read from the Application
            // passed as sender to this later event, not during startup.
            application.ControlledApplication
                .ApplicationInitialized += ControlledApplicationInitialized;

            AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;

            InitLogger();

            CreateUi(application);

            return Result.Succeeded;
        }

        private void ControlledApplicationInitialized(object sender, ApplicationInitializedEventArgs e)
        {
            // If the sender is not the Revit Application, nothing is set and IsAuthenticated stays
            // false.
            if (sender is Autodesk.Revit.ApplicationServices.Application app)
            {
                ShortCurveTolerance = app.ShortCurveTolerance;
                LoginUserId = app.LoginUserId;
                UserName = app.Username;

                // The notification runs on a thread-pool task so the handler doesn't wait for it.
                // The Task is discarded, so its outcome isn't observed here.
                _ = Task.Factory.StartNew(() =>
                    UpdateCommand.ShowUpdateNotification(LoginUserId));

                IsAuthenticated = new AccountController(
                    Resources.RevitProduct,
                    LoginUserId,
                    UserName
                    )
                    .IsAuthenticated();
                // This relies on CreateUi having already assigned authenticationButton during
                // OnStartup.
                authenticationButton.Visible = !IsAuthenticated;

                // The handler subscribes after the first check, so later sign-ins or sign-outs
                // keep the flag and the button in step.
                AccountController.OnAuthenticated += OnAuthentication;
            }
        }
        private void OnAuthentication(string revitProduct, bool isAuthenticated)
        {
            // Notifications for other Revit products are ignored.
            if (revitProduct != Resources.RevitProduct)
                return;

            IsAuthenticated = isAuthenticated;
            authenticationButton.Visible = !isAuthenticated;
        }
        private void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Only exceptions whose Source equals this exact string are passed on; all others are
            // left alone.
            if (e.ExceptionObject is Exception ex &&
                ex.Source == "DB.Link.R2026")
            {
                new DBConnect(null)
                    .UploadDBException(ex);
            }
        }

        public static void InitLogger()
        {
            var filePath = Path.Combine(LogConfiguration
                    .LogFolderPath, "Schematic.log");

            // Writes Information and above to a daily file; Serilog inserts the date into
            // "Schematic.log". Each file is capped at 1073741824 bytes (1 GiB), and only the
            // newest 31 files are kept. When a file hits the cap, Serilog stops writing to it
            // until the next day begins.
            Logger = new Serilog.LoggerConfiguration()
                .WriteTo.File(
                filePath,
                restrictedToMinimumLevel: Serilog.Events.LogEventLevel.Information,
                outputTemplate: Resources.LogState,
                fileSizeLimitBytes: 1073741824,
                retainedFileCountLimit: 31,
                rollingInterval: Serilog.RollingInterval.Day)
                .CreateLogger();
        }

        private void CreateUi(UIControlledApplication application)
        {
            RibbonPanel panel = application
            .CreateRibbonPanel(Resources.SchematicToolWindowTitle);


            string buttonTitle = Resources.SchematicToolButtonTitle;
            // Opening the configuration by assembly location reads the .config file that sits
            // beside this DLL.
            var config = ConfigurationManager
                .OpenExeConfiguration(Assembly
                .GetExecutingAssembly().Location);
            // The FaqUrl key must exist; otherwise the indexer returns null, .Value throws and
            // OnStartup fails before the ribbon is finished.
            var keyValue = config.AppSettings.Settings["FaqUrl"].Value;
            // The same URL help object is attached to both the schematic and settings buttons.
            var contextualHelp = new ContextualHelp(
            ContextualHelpType.Url, keyValue);
            PushButton schematicToolButton = CreatePushButton(panel
            , Resources.CreateSchematic , "schematic.png" , "CreateSchematic", buttonTitle);

            schematicToolButton.SetContextualHelp(contextualHelp);
            // Revit asks the named availability class whether to enable the button. The settings
            // button below uses the same class.
            schematicToolButton.AvailabilityClassName = _className + Resources.CommandEnablerClassName;

            PushButton settingsButton = CreatePushButton(panel
                , Resources.Settings, "settings.png", "Settings", "Settings");

            settingsButton.SetContextualHelp(contextualHelp);
            settingsButton.AvailabilityClassName = _className + Resources.CommandEnablerClassName;

            panel.AddSeparator();

            // This button is kept in a field so the authentication handlers can toggle its
            // visibility. It has no availability class.
            authenticationButton = CreatePushButton(panel,
                Resources.ActivationButtonTitle,
                "nospace-logo.png", "ActivationCommand",
                Resources.ActivationTooltip);

            // Stacked items are built as PushButtonData, and each gets its small image before
            // AddStackedItems places them top to bottom: help, about, update.
            var aboutData = CreatePushButtonData(Resources.AboutButtonTitle, "AboutCommand");
            CreateCommand(aboutData, "about.png");
            var helpData = CreatePushButtonData(Resources.HelpButtonTitle, "FaqCommand");
            CreateCommand(helpData, "help.png");
            var updateData = CreatePushButtonData("Check for Updates", "UpdateCommand");
            CreateCommand(updateData, "updates.png");
            panel.AddStackedItems(helpData, aboutData, updateData);
        }

        private PushButton CreatePushButton(RibbonPanel panel, string buttonName,
            string icon, string commandName, string tooltip, string longDescription = "")
        {
            // The item is added from PushButtonData, so Revit returns it as a PushButton.
            var data = panel.AddItem(
                CreatePushButtonData(buttonName, commandName)
                ) as PushButton;


            // This overload sets the large ribbon image; the PushButtonData overload sets the
            // small one.
            CreateCommand(data, icon);
            data.ToolTip = tooltip;
            data.LongDescription = longDescription;

            return data;
        }

        private PushButtonData CreatePushButtonData(string buttonName, string commandName)
        {
            // The button name serves as both the internal item name and the visible text.
            return new PushButtonData(
                 buttonName,
                 buttonName,
                  _assemblyPath,
                  _className + commandName);
        }

        private void CreateCommand(PushButton button, string icon)
        {
            try
            {
                // A failed icon load is swallowed, leaving the button without an image. The
                // as-cast also gives null if LoadIcon returns another image type.
                button.LargeImage = AppResources.LoadIcon(icon) as BitmapImage;

            }
            catch (Exception)
            {
            }
        }

        private void CreateCommand(PushButtonData button, string icon)
        {
            try
            {
                button.Image = AppResources.LoadIcon(icon) as BitmapImage;
            }
            catch
            {
            }
        }

    }
}
