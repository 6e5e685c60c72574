/*
 * Runs one annotation job on a document and view by building tagging, null-tag cleanup and
 * dimensioning services up front and choosing between them per call. Annotate dimensions when the
 * job action is DimensionAndArrange and otherwise tags, then removes null tags among the new ones.
 * It then regenerates the document and assimilates everything into one transaction group.
 */
using RalviNix.SmartAnnotation.Managers;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Views;
using Autodesk.Revit.DB;
using Serilog;

namespace RalviNix.SmartAnnotation.Services;

internal class AnnotationService
{
    private readonly Document _document;
    private readonly ITaggingService _taggingService;
    private readonly IRemoveNullTagManager _nullTagManager;
    private readonly IDimensioningService _dimensioningService;
    private readonly IActionProgressHandler? _actionProgressHandler;
    private readonly View _activeView;
    private readonly ILogger _logger;

    public AnnotationService(Document document, View view, ILogger logger,
        ISanoConfigurationService? configService,
        IActionProgressHandler? actionProgressHandler = null)
    {
        _activeView = view;
        _document = document;
        _logger = logger;
        _actionProgressHandler = actionProgressHandler;
        // Tagging and dimensioning share the same progress handler, which may be null.
        _taggingService = new TaggingService(_document, _activeView, logger, _actionProgressHandler, configService);
        _nullTagManager = new RemoveNullTagManager(_document, _logger);
        _dimensioningService = new DimensioningService(_document, _activeView, _logger, _actionProgressHandler);
    }

    public AnnotationResult Annotate(AnnotationContext annotationContext)
    {
        using (var transactionGroup = new TransactionGroup(_document, "AnnotationTG"))
        {
            transactionGroup.Start();
            // Both results start as Empty, so the branch that does not run still gives a value for
            // the returned result.
            DimensioningResult result = DimensioningResult.Empty;
            TaggingResult taggingResult = TaggingResult.Empty;

             if (annotationContext.AnnotationJobAction == AnnotationJobAction.DimensionAndArrange)
             {
                 result = _dimensioningService.CreateDimensions(annotationContext.GraphRuns, annotationContext.SettingTemplate);
             }
             else
             {
                 taggingResult = _taggingService.Run(annotationContext.GraphRuns, annotationContext.SettingTemplate, annotationContext.ElementsFilter);
                 // Cleanup is given only the tags this run created.
                 _nullTagManager.RemoveNullTags(taggingResult.NewTags, annotationContext.SettingTemplate);
             }

            RegenerateDocument();
            // Assimilate merges the inner transactions, including the regeneration, into a single
            // undo entry.
            transactionGroup.Assimilate();
            return new AnnotationResult(taggingResult, result);
        }
    }

    private void RegenerateDocument()
    {
        using Transaction t = new(_document, "Regenerate doc");
        t.Start("DocRegeneration");
        _document.Regenerate();
        t.Commit();
    }

}
