/*
 * Starts the add-in inside Revit. OnStartup sets up a daily rolling file log and builds one tab
 * with six panels of buttons, then creates the fabrication handler and subscribes to document
 * changes and to initialisation. After Revit initialises, the kept Activation button is shown or
 * hidden by the account's licence state, and later authentication events keep it in step. Each
 * document change goes to the fabrication handler and, if view filter elements were added or
 * modified, also to OnFiltersChanged listeners. OnShutdown unsubscribes from document changes,
 * disposes the handler and flushes the log.
 */
namespace RalviNix.SmartAnnotation
{
    using Autodesk.Revit.ApplicationServices;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Events;
    using Autodesk.Revit.UI;
    using RalviNix.Authentication.Controllers;
    using RalviNix.SmartAnnotation.Constant;
    using RalviNix.SmartAnnotation.ExternalEvents;
    using RalviNix.SmartAnnotation.Helpers;
    using RalviNix.SmartAnnotation.Properties;
    using Serilog;
    using System;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using Path = System.IO.Path;

    /// <summary>
    /// Revit entry point of Smart Annotation: the log, the ribbon in the places the resource
    /// strings name, the licence state of the Activation button and the fabrication parameter
    /// update on document changes.
    /// </summary>
    public class SmartAnnotationApplication : IExternalApplication
    {
        /// <summary>
        /// Buttons name their command classes as this prefix plus a type name in a string, so a
        /// renamed class is not caught at compile time.
        /// </summary>
        private const string CommandNamespace = "RalviNix.SmartAnnotation.Commands.";
        private const string DeveloperCommandNamespace = "RalviNix.SmartAnnotation.OtherImportantFunctionalities.";

        /// <summary>
        /// Raised when a document's view filters are added or changed, so open setting windows
        /// reload them.
        /// </summary>
        public static event EventHandler OnFiltersChanged;

        /// <summary>
        /// Every button's command is loaded from this assembly path.
        /// </summary>
        private readonly string _assemblyPath = Assembly.GetExecutingAssembly().Location;
        private PushButton _activationButton;
        private FabricationPartUpdateEventHandler _fabricationPartUpdateHandler;

        public Result OnStartup(UIControlledApplication application)
        {
            // The log is configured first so the code that follows can write to it. It writes one
            // file per day and keeps only the newest 31.
            Log.Logger = new LoggerConfiguration()
                .WriteTo.File(Path.Combine(Constants.LogFolderPath, "sano.log"), rollingInterval: RollingInterval.Day, retainedFileCountLimit: 31)
                .CreateLogger();

            // The ribbon must exist before OnApplicationInitialized runs, because that handler
            // sets Visible on the button created here.
            CreateRibbon(application);

            // The handler queues the changed fabrication parts and updates them in one external
            // event, when the plugin setting asks for it.
            _fabricationPartUpdateHandler = new FabricationPartUpdateEventHandler();
            application.ControlledApplication.DocumentChanged += OnDocumentChanged;
            application.ControlledApplication.ApplicationInitialized += OnApplicationInitialized;
            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            // The subscription is removed before the handler is disposed, so no later change is
            // forwarded to a disposed handler.
            application.ControlledApplication.DocumentChanged -= OnDocumentChanged;
            _fabricationPartUpdateHandler?.Dispose();
            Log.CloseAndFlush();
            return Result.Succeeded;
        }

        /// <summary>
        /// The user and the tolerances are known only once Revit has initialised; the Activation
        /// button is shown while the licence is not confirmed.
        /// </summary>
        private void OnApplicationInitialized(object sender, ApplicationInitializedEventArgs e)
        {
            // Only an Application sender supplies the login id and user name needed below. Any
            // other sender leaves the button as it was created.
            if (sender is not Autodesk.Revit.ApplicationServices.Application app)
                return;

            RevitApplication.Init(app, Log.Logger);
            // Visibility is the inverse of authentication, so a licensed account hides the
            // Activation button.
            _activationButton.Visible = !new AccountController(Constants.PulginName, app.LoginUserId, app.Username).IsAuthenticated();
            // This lambda captures this instance on a static event. Events for any other product
            // name leave the button untouched.
            AccountController.OnAuthenticated += (product, isAuthenticated) =>
            {
                if (product == Constants.PulginName)
                    _activationButton.Visible = !isAuthenticated;
            };
        }

        private void OnDocumentChanged(object sender, DocumentChangedEventArgs e)
        {
            // Every change is forwarded, before and regardless of the filter check below.
            _fabricationPartUpdateHandler.Raise(e);

            // Only added and modified ParameterFilterElement ids are checked, so deleting a filter
            // does not raise OnFiltersChanged.
            var filterElements = new ElementClassFilter(typeof(ParameterFilterElement));
            if (e.GetAddedElementIds(filterElements).Any() || e.GetModifiedElementIds(filterElements).Any())
                OnFiltersChanged?.Invoke(this, EventArgs.Empty);
        }

        private void CreateRibbon(UIControlledApplication application)
        {
            // Every panel is created on this one tab, in the order of the calls below.
            var tab = Resources.SanoTabTitle;
            application.CreateRibbonTab(tab);

            var tagPanel = application.CreateRibbonPanel(tab, Resources.TagPanelTitle);
            AddButton(tagPanel, CommandNamespace + "TagAndArrangeCommand", Resources.TagAndArrangButtonTitle, Resources.TagAndArrangTooltip, Resources.ArrangeNewTagsIcon);
            AddButton(tagPanel, CommandNamespace + "ArrangeCommand", Resources.TagArrangeButtonTitle, Resources.TagArrangeTooltip, Resources.ArrangeAllTagsIcon);
            AddButton(tagPanel, CommandNamespace + "TagAllCommand", Resources.TagAllButtonTitle);

            var dimensionPanel = application.CreateRibbonPanel(tab, Resources.DimensionPanelTitle);
            AddButton(dimensionPanel, CommandNamespace + "CreateDimensionCommand", Resources.CreateDimensionButtonTitle, Resources.CreateDimensionButtonTooltip);

            var annotatePanel = application.CreateRibbonPanel(tab, Resources.AnnotatePanelTitle);
            AddButton(annotatePanel, CommandNamespace + "RemoveNullTagsCommand", Resources.DeleteNullTagsButtonTitle, Resources.DeleteNullTagsTooltip);
            AddButton(annotatePanel, CommandNamespace + "RemoveTagsCommand", Resources.DeleteAllTagsButtonTitle, Resources.DeleteAllTagsTooltip);
            AddButton(annotatePanel, CommandNamespace + "ResetTagsAppearanceCommand", Resources.ResetTagColorsButtonTitle, Resources.ResetTagColorsButtonTooltip);

            var settingPanel = application.CreateRibbonPanel(tab, Resources.SettingPanelTitle);
            AddButton(settingPanel, CommandNamespace + "TagSettingCommand", Resources.TagSettingButtonTitle, Resources.TagSettingTooltip, Resources.gear);
            AddButton(settingPanel, CommandNamespace + "FabricationParameterSettingCommand", Resources.FabricationParameterSettingButtonTitle, Resources.FabricationParameterSettingTooltip);
            // The reference is kept so its visibility can change after initialisation.
            _activationButton = AddButton(settingPanel, CommandNamespace + "ActivationCommand", Resources.ActivationButtonTitle, Resources.ActivationTooltip);
            AddButton(settingPanel, CommandNamespace + "UpdateCommand", Resources.UpdateButtonTitle, Resources.UpdateTooltip);
            AddButton(settingPanel, CommandNamespace + "ShowLogsCommand", Resources.ShowLogsButtonTitle);
            AddButton(settingPanel, CommandNamespace + "AboutCommand", Resources.AboutButtonTitle, Resources.AboutTooltip);

            var batchPanel = application.CreateRibbonPanel(tab, Resources.BatchAnnotationPanelTitle);
            AddButton(batchPanel, CommandNamespace + "AddBatchJobCommand", Resources.AddBatchJobCommandTitle, Resources.AddBatchJobCommandTooptip);
            AddButton(batchPanel, CommandNamespace + "BatchJobQueueCommand", Resources.BatchJobQueueCommandTitle, Resources.BatchJobQueueCommandTooltip);

            var developerPanel = application.CreateRibbonPanel(tab, Resources.DeveloperToolsPanelTitle);
            // Developer buttons use literal titles instead of resource strings and get no tooltip
            // or image.
            AddButton(developerPanel, DeveloperCommandNamespace + "CapitalTexts", "Capital Texts");
            AddButton(developerPanel, DeveloperCommandNamespace + "CreateElementTag", "Create Element Tag");
            AddButton(developerPanel, DeveloperCommandNamespace + "ShowElementParamaters", "Show Element Parameters");
            AddButton(developerPanel, DeveloperCommandNamespace + "EditElements", "Edit Elements");
        }

        private PushButton AddButton(RibbonPanel panel, string className, string title, string toolTip = null, Bitmap image = null)
        {
            // The button's internal name is the class name after its last dot. For example,
            // "RalviNix.SmartAnnotation.Commands.AboutCommand" gives "AboutCommand", so two
            // commands with the same short name would get the same name.
            var data = new PushButtonData(className.Substring(className.LastIndexOf('.') + 1), title, _assemblyPath, className)
            {
                ToolTip = toolTip
            };
            // Any exception while setting the icon is swallowed, so the button is still added,
            // just without a large image.
            if (image != null)
            {
                try
                {
                    SetLargeImage(data, image);
                }
                catch (Exception)
                {
                }
            }
            // The cast holds because the item was built from PushButtonData.
            return (PushButton)panel.AddItem(data);
        }

        private static void SetLargeImage(PushButtonData data, Bitmap image)
        {
            // Images.Convert turns the Bitmap into the value that LargeImage takes.
            data.LargeImage = OtherImportantFunctionalities.Utility.Images.Convert(image);
        }
    }
}
