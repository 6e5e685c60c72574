/*
 * Builds the metadata JSON file for an annotation job in a Revit view. The file describes the
 * selected elements, the hosts their tags and dimensions point at, and the annotations that are
 * new or kept. GenerateJsonFile widens the selection with new and old tags, collects elements
 * through GetSelectedElements and may add default tag settings. It then validates the counts
 * against the configured limit, exports and serializes the model, writes it and optionally zips
 * it. The temp folder, the random file name and the zip and delete flags are fixed once in the
 * constructor. Writing, compressing, the returned paths and the cleanup run by Dispose all share
 * them.
 */
namespace RalviNix.SmartAnnotation.Managers
{
  using System.Collections.Generic;
  using System.Linq;
  using System;
  using Autodesk.Revit.DB;
  using Autodesk.Revit.UI;
  using OtherImportantFunctionalities;
  using System.IO;
  using RevitJsonModels.Converters;
  using Newtonsoft.Json;
  using Newtonsoft.Json.Converters;
  using ElementExtensions = Extensions.ElementExtensions;
  using FabricationPart = Autodesk.Revit.DB.FabricationPart;
  using Extensions;
  using Helpers;
  using Filters;
  using SmartAnnotation.Export;
  using Models;
  using Models.SettingTemplate;
  using Repositories;
  using System.Diagnostics.CodeAnalysis;
  using Models.ElementReference;
  using TagSettingModel = Models.TagSettingModel;
  using Exceptions;
  using RevitJsonModels;
  using Services;
  using Views;
  using Serilog;

  public class MetadataExtractor :IDisposable
  {
    readonly UIDocument _uiDocument;
    readonly Document _document;
    readonly View _activeView;

    /// <summary>
    /// The folder, file name and both flags below are set only by GetAddinSettings during
    /// construction, so every later path refers to the same file.
    /// </summary>
    string _saveFolder;
    string _jsonFileName;

    bool _zipJsonFile;

    bool _deleteFilesAfterSent;


    IActionProgressHandler _progressbar;
    private readonly ISanoConfigurationService _configService;
    private readonly ITagTypeRepository _tagTypeRepository;
    private readonly ILogger _logger;

    /// <summary>
    /// Passed to DoublePrecisionConverter so every double in the serialized model uses precision 6.
    /// </summary>
    private const int DoubleValuePrecision = 6;
    public MetadataExtractor(
      UIDocument uiDocument,
      View view,
      ILogger logger,
      ISanoConfigurationService configService,
      IActionProgressHandler actionProgress = null)
    {
      _uiDocument = uiDocument;
      _document = _uiDocument.Document;
      _activeView = view;
      _logger = logger;
      _progressbar = actionProgress;
      _configService = configService;
      // Must come after _configService is assigned, because GetAddinSettings reads the delete and
      // zip flags from it.
      GetAddinSettings();
      _tagTypeRepository = new TagTypeRepository(_document, null);
    }

    /// <summary>
    /// Resolves each selected id and skips ids that don't resolve, duplicates and elements the
    /// filter hides. Tag hosts and dimension references are recorded as annotation hosts and added
    /// even when hidden. The result keeps only valid elements that are annotations, annotation
    /// hosts, or of a family type matched by a selected FamiliesToAvoid entry.
    /// </summary>
    List<Models.LinkElement> GetSelectedElements(IEnumerable<LinkElementId> selectedElements, IList<DimensionGroup> dimensionGroups, SettingTemplateModel settingTemplate, IVisibleElementsFilter visibleElementsFilter)
    {

      HashSet<LinkElementId> annotaionHosts = new HashSet<LinkElementId>(new LinkElementIdComparer());    // To consider annotation hosts for collectiong data
      var elements = new LinkElementCollection();
      var ventilationIntschWarning = false;

      foreach (var linkElementId in selectedElements)
      {

        var element = _document.GetLinkElement(linkElementId);

        if (element == null)
        {
          continue;
        }
        if (elements.Contains(linkElementId))
        {
          continue;
        }
        if (!visibleElementsFilter.IsVisible(element))
        {
          continue;
        }

        // Once any selected fabrication part has insulation or lining, the flag stays true and
        // triggers the view-wide insulation and lining pass below.
        if (element is Autodesk.Revit.DB.FabricationPart part)
          ventilationIntschWarning |= part.HasInsulation || part.HasLining;

        // A non-null proxy means the element is tag-like, so its tagged element is marked as a
        // host and collected.
        var tag = element.ProxyTag();

        if(tag != null)
        {
          var hostLinkElementId = tag.TaggedElementId;
          annotaionHosts.Add(hostLinkElementId);

          if (!elements.Contains(hostLinkElementId))
          {
            var hostElement = _document.GetLinkElement(hostLinkElementId);
            elements.Add(new LinkElement(hostElement, hostLinkElementId));
          }
        }

        // The assembly instance itself is not added; only its members that are visible and not yet
        // collected are added.
        if (element is AssemblyInstance)
        {
          var members = (element as AssemblyInstance).GetMembers();
          var memebrsToAdd = members.Select(e => new LinkElement(e, new LinkElementId(e.Id))).ToList();
          foreach (var i in memebrsToAdd)
          {
            if (!elements.Contains(i.Id) && visibleElementsFilter.IsVisible(i.Element))
              elements.Add(i);
          }
        }
        else if (element is MultiSegmentGrid)
        {
          // Sub-grids replace the multi-segment grid and are added without the visibility check
          // that assembly members get.
          var grids = (element as MultiSegmentGrid).GetGrids().Select(e => new LinkElement(e, new LinkElementId(e.Id))).ToList();
          foreach (var g in grids)
          {
            if (!elements.Contains(g.Id))
              elements.Add(g);
          }
        }
        else
        {
          // Every element a dimension references becomes an annotation host, so it survives the
          // final filter even when it isn't an annotation.
          if ((element as Element).IsDimension())
          {
            var dim = element as Autodesk.Revit.DB.Dimension;
            foreach (Autodesk.Revit.DB.Reference reference in dim.References)
            {
              var refId = reference.ToLinkElementId();
              annotaionHosts.Add(refId);

              if (!elements.Contains(refId))
              {
                var refElement = _document.GetLinkElement(refId);
                elements.Add(new LinkElement(refElement, refId));
              }
            }
          }

          elements.Add(new LinkElement(element, linkElementId));
        }
      }

      {
        // Null dimension groups give an empty sequence, and Union drops references that appear as
        // both first and second references.
        var dimensions = dimensionGroups?.SelectMany(g => g.Dimensions.Select(d => d.FirstReference)) ?? Enumerable.Empty<IReference>();
        var dimensions2 = dimensionGroups?.SelectMany(g => g.Dimensions.Select(d => d.SecondReference)) ?? Enumerable.Empty<IReference>();

        var dimReferenes = dimensions.Union(dimensions2);

        foreach (var reference in dimReferenes)
        {
          var element = reference.Element;
          // References whose element is missing or no longer valid are skipped rather than
          // exported.
          if (element == null || !element.IsValidObject)
            continue;

          var linkId = new LinkElementId(element.Id);
          annotaionHosts.Add(linkId);

          if (!elements.Contains(linkId))
            elements.Add(new LinkElement(element, linkId));
        }
      }

      if (ventilationIntschWarning)
      {
		var filter = new ElementMulticategoryFilter(RalviNix.SmartAnnotation.Repositories.ElementTypeRepository.FabricationInsulationAndLiningCategories);
        // Collects all visible insulation and lining elements in the active view, not only those
        // of the selected parts.
        var FabricationInsulationAndLiningInstances = new FilteredElementCollector(_document, _activeView.Id)
          .WherePasses(filter)
          .Where(i => i.IsValidObject)
          .Where(i => visibleElementsFilter.IsVisible(i))
          .ToList();
        FabricationInsulationAndLiningInstances.ForEach(e => elements.Add(new LinkElement(e)));
      }

      var validElementFilter = new ValidElementFilter(_document, false);
      // Families are matched by hash code, and the first template entry with that hash decides,
      // through its Selected flag, whether the element is kept.
      var familiesToAvoidLookup = settingTemplate.FamiliesToAvoid.ToLookup(f => f.GetHashCode());

      var selectedVisibleElements = elements.Where(e => validElementFilter.AllowElement(e.Element))
                                            .Where(e => ElementExtensions.IsAnnotation(e.Element) || annotaionHosts.Contains(e.Id) || (familiesToAvoidLookup[e.Element.GetFamilyType().GetHashCode()].FirstOrDefault()?.Selected ?? false)).ToList();

      return selectedVisibleElements;
    }

    internal ExtractMetadataResult GenerateJsonFile(AnnotationContext annotationContext, AnnotationResult annotationResult)
    {
      // Collect newly generated tags, dimensions and the corresponding elements.
      var selectedElementsId = new HashSet<LinkElementId>(annotationContext.SelectedElementsId, new LinkElementIdComparer());
      // New and old tags join the user's selection, so their hosts are pulled in by
      // GetSelectedElements.
      selectedElementsId.UnionWith(annotationResult.TaggingResult.NewTags.Select(id => new LinkElementId(id)));
      selectedElementsId.UnionWith(annotationResult.TaggingResult.OldTags.Select(id => new LinkElementId(id)));

      // Selected annotations + related Hosts + OldTags
      var oldAnnotations = annotationContext.SelectedElements
                                                     .Where(e => ElementExtensions.IsAnnotation(e.Element))
                                                     .Select(e => e.Id.HostElementId);
      // Old annotations are the host ids of selected annotations plus the old tags; Union removes
      // duplicates.
      oldAnnotations = oldAnnotations.Union(annotationResult.TaggingResult.OldTags);

      var elements = GetSelectedElements(selectedElementsId, annotationResult.DimensioningResult.DimensionGroups, annotationContext.SettingTemplate, annotationContext.ElementsFilter);

      var settings = annotationContext.SettingTemplate;
      // When tags are created with AllTags arrangement, or the job only arranges, pre-existing
      // tags need settings too. The helper adds them to the template it is given and returns that
      // same template, so annotationContext.SettingTemplate is changed as well.
      if ((annotationContext.AnnotationJobAction.CreatesTags() && annotationContext.ArrangementMode == ArrangementMode.AllTags)
        || annotationContext.AnnotationJobAction == AnnotationJobAction.Arrange)
        settings = AddDefaultSettingsForOldTags(elements, annotationContext.SettingTemplate);

      var context = new MetadataExtractionContext
      {
        AnnotationJobAction = annotationContext.AnnotationJobAction,
        ArrangementMode = annotationContext.ArrangementMode,
        DimensionGroups = annotationResult.DimensioningResult.DimensionGroups,
        ElementsToExport = elements,
        OldAnnotations = new HashSet<ElementId>(oldAnnotations),
        SettingTemplate = settings,
        ElementsFilter = annotationContext.ElementsFilter,
        GraphRuns = annotationContext.GraphRuns
      };

      // Validation throws before any file is written, so a rejected request leaves nothing on
      // disk.
      ValidateRequest(context);

      // Export metadata
      ExportSelectedElementDataToJson(context);

      // Compress files
      CompressFiles();

      // The zipped path equals the plain path unless zipping is enabled, in which case the zip
      // extension is appended.
      return new ExtractMetadataResult
      {
        JsonFileName = Path.Combine(_saveFolder, _jsonFileName),
        JsonFileNameZipped = Path.Combine(_saveFolder, _jsonFileName) + (_zipJsonFile ? Constant.FileExtentions.zip : string.Empty)
      };
    }


    /// <summary>
    /// For every tag among the elements whose tagged element is a mechanical category, adds a
    /// default setting when none exists for that category id and tag type id. Because each new
    /// setting is added inside the loop, a second tag of the same type on the same category finds
    /// the first one and adds nothing.
    /// </summary>
    private SettingTemplateModel AddDefaultSettingsForOldTags(IList<LinkElement> selectedElements, SettingTemplateModel settingTemplate)
    {
      foreach (var tag in selectedElements.Select(linkElement => linkElement.Element.ProxyTag()).Where(x => x != null))
      {
        var taggedElement = tag.GetTaggedElement();
        if (taggedElement == null)
          continue;

        var category = taggedElement.Element.Category.ToBuiltInCategory();
        if ((long)category == -1)
        {
          // Level or Section dimention
          continue;
        }

        if (!ElementTypeRepository.MechanicalElementsLookup.TryGetValue(category, out var metadataInfo))
        {
          // Not mechanical element
          continue;
        }

        var elementCategoryId = taggedElement.Element.Category?.Id.GetIDValue();
        var tagTypeId = tag.Element.GetTypeId().GetIDValue();

        var contains = settingTemplate.TagSettings.Where(t => t.ElementCategoryId == elementCategoryId)
                                                  .Where(t => t.TagId == tagTypeId)
                                                  .FirstOrDefault();
        if (contains != null)
          continue;

        var newSetting = TagSettingModel.Default(metadataInfo);
        // Tags on mechanical equipment sets and spot tags always get a leader.
        if (tag.Category.ToBuiltInCategory() == BuiltInCategory.OST_MechanicalEquipmentSet || tag is SpotTagProxy)
          newSetting.TagLeaderMode = TagLeaderMode.Always;
        newSetting.TagId = tag.GetTypeId().GetIDValue();

        settingTemplate.TagSettings.Add(newSetting);
      }

      return settingTemplate;
    }

    /// <summary>
    /// DebugeShapes skips every check; otherwise an empty export throws NoElementsException.
    /// Tag-creating or Arrange jobs need at least one tag, OnlyNewTags needs one tag that is not an
    /// old annotation, and DimensionAndArrange needs dimensions.
    /// </summary>
    void ValidateRequest(MetadataExtractionContext context)
    {
      if(context.AnnotationJobAction == AnnotationJobAction.DebugeShapes) return;

      if (context.ElementsToExport == null || context.ElementsToExport.Count == 0)
      {
        throw new NoElementsException();
      }

      // Old annotations are ignored
      var oldAnnotations = context.OldAnnotations ?? new HashSet<ElementId>();

      // Validate that we have tags or dimensions
      int tagsCount = 0;
      bool hasNewTags = false;
      // Dimensions count as present if any group exists or if any exported element is itself a
      // dimension.
      bool hasDimensions = context.DimensionGroups?.Any() == true;

      foreach (var element in context.ElementsToExport)
      {
        var baseElement = element?.Element;
        if (baseElement == null)
          continue;

        if (!hasDimensions && baseElement.IsDimension())
          hasDimensions = true;

        if (baseElement.IsTag())
        {
          tagsCount++;
          // A tag is new when its id is absent from the old annotations; with no old set, every
          // tag is new.
          if (!hasNewTags && !oldAnnotations.Contains(baseElement.Id))
          {
            hasNewTags = true;
          }
        }
      }

      if (tagsCount == 0)
      {
        if (context.AnnotationJobAction.CreatesTags() || context.AnnotationJobAction == AnnotationJobAction.Arrange)
        {
          throw new NoAnnotationException();
        }
      }
      else
      {
        if (context.AnnotationJobAction.CreatesTags() && context.ArrangementMode == ArrangementMode.OnlyNewTags && !hasNewTags)
        {
          throw new NoAnnotationException();
        }
      }


      if (context.AnnotationJobAction == AnnotationJobAction.DimensionAndArrange && !hasDimensions)
        throw new NoAnnotationException();

      var totalDimensions = context.DimensionGroups?.Sum(g => g.Dimensions?.Count ?? 0) ?? 0;
      // The limit applies to the larger count, not the sum. For example, 120 tags plus 3 groups of
      // 40 dimensions gives 120, which throws when MaxAnnotations is 100.
      var totalNumberOfAnnotations = Math.Max(tagsCount, totalDimensions);

      var maxAnnotations = _configService.GetConfig<int>(Services.ConfigKey.MaxAnnotations);
      if (totalNumberOfAnnotations > maxAnnotations)
        throw new MaxAnnotaionsExceedException(totalNumberOfAnnotations, maxAnnotations);
    }

    void GetAddinSettings()
    {
      // Each instance gets its own random file name in the temp folder, so separate runs write
      // separate files.
      var randomFileName = Path.GetRandomFileName();
      _saveFolder = Constant.Path.TempFolderPath;
      _jsonFileName = randomFileName + Constant.FileExtentions.SanoJsonFile;

      _deleteFilesAfterSent = _configService.GetConfig<bool>(Services.ConfigKey.DeleteFilesAfterSending);
      _zipJsonFile = _configService.GetConfig<bool>(Services.ConfigKey.ZipJsonFile);

    }

    /// <summary>
    /// Runs the exporter while feeding its progress events into the progress handler, and stops
    /// when the handler's token is cancelled. It then stamps the version, rejects a model with
    /// neither tags nor dimensions (except for shape debugging) and writes the serialized JSON. It
    /// returns the written path.
    /// </summary>
    string ExportSelectedElementDataToJson(MetadataExtractionContext context)
    {
      _logger.Information(Properties.Resources.StartFormatingData);

      var exportRVTDataToJson = new JsonExporter(_uiDocument, _activeView, _tagTypeRepository, _logger, _configService);

      exportRVTDataToJson.OnProgressStart += (countSteps, action) =>
      {
        // The exporter announces its step count up front, so the bar switches from indeterminate
        // to counted steps.
        _progressbar.TotalStepCount = countSteps;
        _progressbar.ActionTitle = action;
        _progressbar.IsIndeterminate = false;
      };

      exportRVTDataToJson.OnProgress += () =>
      {
        _progressbar.IncrementProgress(1);
      };

      var jsonModel = exportRVTDataToJson.ExportElementsMetadataAsJson(context.ElementsToExport, context.OldAnnotations, context.DimensionGroups, context.SettingTemplate, context.ElementsFilter, _progressbar.CancellationToken.Token, context.AnnotationJobAction, context.ArrangementMode, context.GraphRuns);

      SetPluginData(jsonModel);


      if (!jsonModel.ContainsTags && !jsonModel.ContainsDimensions && context.AnnotationJobAction != AnnotationJobAction.DebugeShapes)
        throw new NoAnnotationException();

      // Reference loops are skipped and null values omitted, which keeps the file smaller and
      // avoids serializer loop errors.
      var jsonSetting = new JsonSerializerSettings
      {
        ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        NullValueHandling = NullValueHandling.Ignore,
        Converters = new List<JsonConverter> { new DoublePrecisionConverter(DoubleValuePrecision) }
      };
      string serializedData = JsonConvert.SerializeObject(jsonModel, jsonSetting);

      return SaveJsonFile(serializedData, _jsonFileName);
    }

    void SetPluginData(JsonModel jsonModel)
    {
      // The version is that of the assembly containing this class.
      jsonModel.Version = GetType().Assembly.GetName().Version.ToString();
    }

    string SaveJsonFile(string serializedData, string fileName)
    {
      if (string.IsNullOrWhiteSpace(fileName))
        throw new Exception(Properties.Resources.EmptyFileName);

      var filePath = Path.Combine(_saveFolder, fileName);
      _logger.Information(Properties.Resources.FileIsWritingOn + filePath);

      // Creates the temp folder on first use; the file is created or overwritten, and a line break
      // follows the JSON.
      if (!Directory.Exists(Path.GetDirectoryName(filePath)))
        Directory.CreateDirectory(Path.GetDirectoryName(filePath));

      using (StreamWriter outputFile = new StreamWriter(filePath))
        outputFile.WriteLine(serializedData);

      return filePath;
    }

    private void CompressFiles()
    {
      _logger.Information(Properties.Resources.CompressingFiles);
      // Only the plain JSON path is passed in; the path returned by GenerateJsonFile expects the
      // archive at that path plus the zip extension.
      if (_zipJsonFile)
        GeneralMethods.CompressFile(Path.Combine(_saveFolder, _jsonFileName));
    }

    /// <summary>
    /// Does nothing unless the delete-after-sending setting is on. Otherwise it attempts both the
    /// plain and zipped paths and ignores each failure, so a missing zip or a locked file doesn't
    /// stop the other deletion.
    /// </summary>
    internal void DeleteGeneratedFiles()
    {
      if (!_deleteFilesAfterSent)
        return;

      // The Guid keys only make each entry unique; only the values are used.
      var filePaths = new Dictionary<Guid, string>();
      try
      {
        filePaths.Add(Guid.NewGuid(), Path.Combine(_saveFolder, _jsonFileName));
        filePaths.Add(Guid.NewGuid(), Path.Combine(_saveFolder, _jsonFileName + Constant.FileExtentions.zip));
      }
      catch
      {
      }


      //Using GC to release any resource that may have been used for the selected settings
      GC.Collect();
      GC.WaitForPendingFinalizers();

      foreach (var filePath in filePaths)
      {
        try
        {
          File.Delete(filePath.Value);
        }
        catch
        {
        }
      }

    }

    /// <summary>
    /// Outside temporary hide/isolate mode the view is accepted at once. Otherwise the user is
    /// asked: No returns false, and Yes turns the mode off and returns true.
    /// </summary>
    public static bool IsViewValidForArrangeAction(View view)
    {
      if (view.IsTemporaryHideIsolateActive())
      {
        var message = Properties.Resources.IsolateModeMessage;

        var taskResult = TaskDialog.Show(Properties.Resources.SmartArrangerHeader, message, TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No);
        if (taskResult != TaskDialogResult.Yes)
          return false;

        //Disable isolated mode
        DisableTemporaryViewMode(view);

        return true;
      }

      return true;
    }

    static void DisableTemporaryViewMode(View view)
    {
      // Revit allows document changes only inside an open transaction, so the mode change is
      // wrapped and committed here.
      using(Transaction trans = new Transaction(view.Document, Properties.Resources.DisableTemporaryViewTransactionTitle))
      {
        trans.Start();
        view.DisableTemporaryViewMode(TemporaryViewMode.TemporaryHideIsolate);
        trans.Commit();
      }
    }

    public void Dispose()
    {
      // The progress handler is disposed first, then the generated files are removed when
      // configured. Callers must finish with the returned paths before disposing.
      _progressbar?.Dispose();
      DeleteGeneratedFiles();
    }

  }
}
