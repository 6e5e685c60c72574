/*
 * Runs tagging and arranging jobs on a Revit view. One TagAndArrange overload asks the user for
 * settings through two dialogs, while the other TagAndArrange overload and Arrange take elements
 * and a template directly. All three build an AnnotationSetting and call RunAnnotationJob. That
 * method filters the visible elements, builds graph runs and places tags unless the action is
 * Arrange. It then writes a zipped JSON description, runs inference on it and applies the returned
 * arrangement, with all changes grouped into one transaction group.
 */
using RalviNix.SmartAnnotation.Constant;
using RalviNix.SmartAnnotation.ExternalEvents;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Managers;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.RevitJsonModels.ResponseModels;
using RalviNix.SmartAnnotation.Views;
using RalviNix.SmartAnnotation.Views.AnnotationSetting;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Serilog;

namespace RalviNix.SmartAnnotation.Services;

public class LiteTaggingService
{
    /// <summary>
    /// Always a DummyIssueHandler, so dialogs given this handler get an exception thrown back
    /// instead of a report.
    /// </summary>
    private readonly IIssueHandler _issueHandler;
    private readonly UIApplication _uIApplication;
    private readonly IActionProgressHandler _progressHandler;
    private readonly ILogger _logger;

    public LiteTaggingService(UIApplication uiApplication, IActionProgressHandler progressHandler)
    {
        _uIApplication = uiApplication;
        _progressHandler = progressHandler;
        _issueHandler = new DummyIssueHandler();
        _logger = Log.Logger;

        var jsonFileLogger = Log.Logger;
        // Runs on every construction, passing the Revit Application and the global Serilog logger.
        RevitApplication.Init(uiApplication.Application, jsonFileLogger);
    }

    /// <summary>
    /// Interactive entry point: cancelling either dialog throws OperationCanceledException before
    /// any element is collected or the model is changed.
    /// </summary>
    public void TagAndArrange(View view, AnnotationJobAction action = AnnotationJobAction.TagAndArrange)
    {
        var uiDocument = _uIApplication.ActiveUIDocument;
        var document = uiDocument.Document;
        var settingUi = new SettingUI(uiDocument, _issueHandler, new CurrentContextEventHandler(_uIApplication));
        settingUi.ShowDialog();
        // DialogResult is a nullable bool, so both null and false count as a cancel.
        if (settingUi.DialogResult != true)
            throw new System.OperationCanceledException();

        var annotationSetting = AskUserToSelectSettingTemplate(uiDocument, action);

        var collector = new ElementCollector(uiDocument);
        var selectedElementIDs = collector.GetElements(annotationSetting, view).ToList();
        // Each collected id is paired with the result of document.GetLinkElement for that id.
        var selectedElements = selectedElementIDs.Select(id => new LinkElement(document.GetLinkElement(id), id)).ToList();

        RunAnnotationJob(view, selectedElements, annotationSetting);
    }

    /// <summary>
    /// Non-interactive entry point that tags the given elements and arranges only the newly created
    /// tags.
    /// </summary>
    public void TagAndArrange(View view, IList<LinkElement> elementToTags, SettingTemplateModel settingTemplateModel)
    {
        var uiDocument = _uIApplication.ActiveUIDocument;
        var document = uiDocument.Document;

        var annotationSetting = new AnnotationSetting()
        {
            Action = AnnotationJobAction.TagAndArrange,
            ArrangementMode = ArrangementMode.OnlyNewTags,
            SettingTemplate = settingTemplateModel,
        };

        RunAnnotationJob(view, elementToTags, annotationSetting);
    }

    /// <summary>
    /// Arrange sets ArrangementMode.AllTags, and RunAnnotationJob skips the AnnotationService step
    /// for this action.
    /// </summary>
    public void Arrange(View view, IList<LinkElement> elementToTags, SettingTemplateModel settingTemplateModel)
    {
        var uiDocument = _uIApplication.ActiveUIDocument;
        var document = uiDocument.Document;

        var annotationSetting = new AnnotationSetting()
        {
            Action = AnnotationJobAction.Arrange,
            ArrangementMode = ArrangementMode.AllTags,
            SettingTemplate = settingTemplateModel,
        };

        RunAnnotationJob(view, elementToTags, annotationSetting);
    }

    public void RunAnnotationJob(View view, IList<LinkElement> selectedElements, AnnotationSetting annotationSetting)
    {
        var uiDocument = _uIApplication.ActiveUIDocument;
        var document = uiDocument.Document;

        _progressHandler.ActionTitle = Properties.Resources.SetTagsProgressAcionTitle;

        // When FindUIViwe returns no open UIView for the view, the zoom calls are skipped through
        // the null-conditional operators.
        var uiView = uiDocument.FindUIViwe(view.Id);
        var previousViewZoomCorners = uiView?.GetZoomCorners();
        uiView?.ZoomToFit();

        var selectedLinkedIds = selectedElements.Select(e => e.Id).ToList();
        // The ids are copied before the selection is cleared and the active view is redrawn, and
        // only then does the visibility filter run.
        uiDocument.Selection.SetElementIds(new List<ElementId>());
        uiDocument.RefreshActiveView();

        // This one LiteConfig instance is shared by the filter, the annotation service and the
        // metadata extractor.
        var liteConfig = new LiteConfig();
        var elementsFilter = new VisibleElementsFilter(document, view, _logger, liteConfig);
        elementsFilter.Init(selectedLinkedIds, annotationSetting.SettingTemplate,
            _progressHandler.CancellationToken.Token, annotationSetting.Action);

        var graphRuns = new GraphRunBuilder(document, view, _progressHandler).BuildGraphRun(annotationSetting.Action, selectedLinkedIds);
        var context = new AnnotationContext
        {
            SelectedElements = selectedElements,
            ElementsFilter = elementsFilter,
            GraphRuns = graphRuns,
            SettingTemplate = annotationSetting.SettingTemplate,
            AnnotationJobAction = annotationSetting.Action,
            ArrangementMode = annotationSetting.ArrangementMode,
        };

        var transactionName = annotationSetting.Action == AnnotationJobAction.Arrange ?
            SaLabels.Arrange : SaLabels.SetTags;

        // Assimilate merges the inner transactions into one undo step, and an exception before it
        // leaves the group uncommitted, so disposal rolls it back.
        using (var tg = new TransactionGroup(document, transactionName))
        {
            tg.Start();

            // For Arrange, the extractor receives AnnotationResult.Empty because no new tags were
            // placed.
            var annotationResult = AnnotationResult.Empty;
            if (annotationSetting.Action != AnnotationJobAction.Arrange)
            {
                var service = new AnnotationService(document, view, _logger, liteConfig, _progressHandler);
                annotationResult = service.Annotate(context);
            }

            var extractor = new MetadataExtractor(uiDocument, view, _logger, liteConfig, _progressHandler);
            var result = extractor.GenerateJsonFile(context, annotationResult);

            _progressHandler.ActionTitle = Properties.Resources.SetArrangeProgressActionTitle;
            _progressHandler.IsIndeterminate = true;
            var inference = new SanoInferenceService();
            // The zipped JSON written by the extractor is the input to inference, and the progress
            // bar stays indeterminate while it runs.
            var annotationResponse = inference.RunInference(result.JsonFileNameZipped, _progressHandler);

            var arranger = new AnnotationArranger(document, view, _logger);
            arranger.ArrangeAnnotations(annotationResponse, true);

            tg.Assimilate();
        }
    }

    private AnnotationSetting AskUserToSelectSettingTemplate(UIDocument uiDocument, AnnotationJobAction action)
    {
        var vm = new AnnotationSettingViewModel(uiDocument, action, new MessageBoxService(),
            _issueHandler, new CurrentContextEventHandler(uiDocument.Application));
        var view = new AnnotationSettingView(vm);
        // A null dialog result counts as cancel through GetValueOrDefault.
        if (!view.ShowDialog().GetValueOrDefault())
            throw new System.OperationCanceledException();
        return vm.GetSettingModel();
    }
}
