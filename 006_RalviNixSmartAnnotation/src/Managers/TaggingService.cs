/*
 * Places annotation tags and spot elevations in a Revit view for elements grouped into graph runs,
 * then removes tags that the alternate and clustering rules reject. The public Run first collects
 * the tags and spot elevations the view already holds for the selected elements, including their
 * insulation, and returns those as old tags. It then opens one transaction, walks each run node by
 * node, and creates a tag for every matching tag setting that passes the element filters and is
 * not already present. Next it clusters nearby elements to delete tags with repeated text, and
 * commits with a failures preprocessor whose failed tags are dropped from the new tags. State
 * shared between these steps lives in instance fields, so FindAllCurrentElementTags must run
 * before SetElementsTags, and RemoveTag and tag creation must run inside the open transaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using RalviNix.SmartAnnotation.Algorithms.DbScan;
using RalviNix.SmartAnnotation.ElementTagFilter;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Constant;
using RalviNix.SmartAnnotation.Managers.PreferredLocationCalculators;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Models.Graph;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities.Utility;
using RalviNix.SmartAnnotation.Repositories;
using RalviNix.SmartAnnotation.Services;
using RalviNix.SmartAnnotation.TagAlternateFilter;
using RalviNix.SmartAnnotation.TransactionPreprocessors;
using RalviNix.SmartAnnotation.Validation;
using RalviNix.SmartAnnotation.Views;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using static RalviNix.SmartAnnotation.Models.ElementRotation;

namespace RalviNix.SmartAnnotation.Managers
{
    /// <summary>
    /// Holds per-call state in fields; _visitedNodes and _newTags are not cleared between Run calls
    /// on the same instance, so an element already visited by an earlier call is skipped by later
    /// ones.
    /// </summary>
    public class TaggingService : ITaggingService
    {
        private readonly Document _document;
        private readonly View _activeView;
        /// <summary>
        /// Stays empty unless the view's crop box is active; otherwise holds the first crop
        /// boundary loop projected onto the view plane, which is used to clip leader end points
        /// that fall outside the crop.
        /// </summary>
        private readonly List<Line> _activeViewBoundaries = new List<Line>();
        /// <summary>
        /// Null when the crop box is inactive; GetLeaderEndPositionForStartAndEndOfRoute returns
        /// null in that case whenever a leader end lies outside the crop.
        /// </summary>
        private readonly ViewPlane _activeViewPlane;
        /// <summary>
        /// Every tag owned by the view, keyed by tagged element, and not only the tags on selected
        /// elements. It is built before the transaction starts, so tags created during this call
        /// never appear in it.
        /// </summary>
        private ILookup<LinkElementId, ITagProxy> _elementsCurrentTags;
        private readonly ITagTypeRepository _tagTypeRepository;
        private readonly TagBuilder _tagBuilder;
        /// <summary>
        /// Keyed by built-in category; a category with no entry yields an empty sequence, so
        /// callers use FirstOrDefault and handle null.
        /// </summary>
        private readonly ILookup<BuiltInCategory, ElementInfoModel> _mechanicalElementsLookup;
        private readonly IActionProgressHandler _progressbar;
        private readonly ILogger _logger;
        private SettingTemplateModel _settingTemplate;
        /// <summary>
        /// Ids of existing tags and spot elevations on the selected elements; RemoveTag takes out
        /// any id it deletes.
        /// </summary>
        private HashSet<ElementId> _oldTags;
        /// <summary>
        /// Tags created by this service that survived the alternate filters, clustering and commit
        /// failures.
        /// </summary>
        private HashSet<ITagProxy> _newTags;
        /// <summary>
        /// Marks elements already handled so an element that appears in several runs gets tags only
        /// once.
        /// </summary>
        private HashSet<LinkElementId> _visitedNodes;
        private IVisibleElementsFilter _visibleElementsFilter;
        /// <summary>
        /// Checked in order by IsElementPassFilterSettings, which stops at the first rejection; the
        /// same list is passed to StartEndRouteAlternateFilter and used when choosing route ends.
        /// </summary>
        private readonly List<IElementTagFilter> _elementTagFilters;

        private readonly ISanoConfigurationService _configService;

        /// <summary>
        /// Reset to null at the start of each run and set once a node in the run has an absolute
        /// vertical or horizontal alignment; AddNewTag reads it when choosing tag orientation for
        /// that node and the nodes after it in the run.
        /// </summary>
        private Alignments? _currentRunDirection;
        /// <summary>
        /// Rebuilt for every run because StartEndRouteAlternateFilter needs the current run's
        /// nodes.
        /// </summary>
        private IList<ITagAlternateFilter> _alternateFilters;

        public TaggingService(Document document,
            View view,
            ILogger logger,
            IActionProgressHandler progressHandler,
            ISanoConfigurationService configService)
        {
            _document = document;
            _activeView = view;
            _logger = logger;
            _progressbar = progressHandler;
            _configService = configService;
            _tagTypeRepository = new TagTypeRepository(_document, null);
            // Copies the static repository data into a lookup keyed by category.
            _mechanicalElementsLookup = ElementTypeRepository.MechanicalElementsLookup
                .ToLookup(e => e.Key, e => e.Value);
            _oldTags = new HashSet<ElementId>();
            _newTags = new HashSet<ITagProxy>();
            // The comparer makes two ids with the same link instance and element count as one
            // visited node.
            _visitedNodes = new HashSet<LinkElementId>(new Extensions.LinkElementIdComparer());
            _tagBuilder = new TagBuilder(_activeView, _document, _logger);
            _elementTagFilters = new List<IElementTagFilter>
            {
                new AssemblyFilter(),
                new ElementDirectionFilter(_activeView),
                new ElementLengthFilter(),
                new PipeSizeFilter(),
                new ElementTypeFilter(_mechanicalElementsLookup),
                new NestedFamilyFilter(),
                new ElementSystemFilter(),
                new FabricationServiceFilter(),
                new RuleBasedElementFilter(_document),
                new WireShapeFilter(),
                new ElementLevelFilter(_document, _activeView),
            };

            // The view plane and crop boundaries are only prepared when a crop box is active and
            // present; only the first crop boundary loop is used.
            if (view.CropBoxActive && view.CropBox is { })
            {
                _activeViewPlane = view.CreatePlane();
                _activeViewBoundaries = view.GetActiveCropBoundaries().FirstOrDefault().ProjectLinesToPlane(_activeViewPlane);
            }
        }

        /// <summary>
        /// Builds the graph runs and an initialized visibility filter from the selection, then
        /// hands them to the public Run. With no tag settings it returns an empty result before
        /// building anything.
        /// </summary>
        internal TaggingResult Run(IEnumerable<LinkElementId> selectedElements, SettingTemplateModel settingTemplate)
        {
            if (!settingTemplate.ContainsTagSettings)
                return TaggingResult.Empty;

            var graphRuns = new GraphRunBuilder(_document, _activeView).BuildTagGraphRun(selectedElements.ToList());            
            var filter = new VisibleElementsFilter(_document, _activeView, _logger, _configService);
            // The filter is initialized with the same selection, the progress handler's
            // cancellation token and the TagAndArrange action.
            filter.Init(selectedElements.ToList(), settingTemplate, _progressbar.CancellationToken.Token,
                        AnnotationJobAction.TagAndArrange);

            return Run(graphRuns, settingTemplate, filter);
            
        }

        /// <summary>
        /// Main entry point. Returns TaggingResult.Empty when the template has no tag settings;
        /// otherwise it returns the ids of created tags and the ids of tags and spot elevations
        /// that were already on the selected elements.
        /// </summary>
        public TaggingResult Run(
            IList<GraphRun<IGraphNode>> graphPaths,
            SettingTemplateModel settingTemplate, IVisibleElementsFilter filter)
        {
            if (!settingTemplate.ContainsTagSettings)
                return TaggingResult.Empty;

            // Collects node ids from every run; the hash set collapses an element that appears in
            // several runs. Insulation ids are added later, inside FindAllCurrentElementTags.
            var selectedElements = graphPaths.SelectMany(t => t.Nodes.Select(x => x.ElementId));
            var selectedElementsIncludingInsulations = new HashSet<LinkElementId>(selectedElements,
                new Extensions.LinkElementIdComparer());

            _visibleElementsFilter = filter;

            // The view is validated before the template is stored or any tag is searched for or
            // created.
            new ViewValidator().EnsureIsValid(_activeView);

            _settingTemplate = settingTemplate;

            InitializeProgressWindow(selectedElementsIncludingInsulations.Count);
            // Must run before SetElementsTags because it fills _elementsCurrentTags, which
            // SetSelectTags reads to skip tag types already on an element.
            FindAllCurrentElementTags(
                selectedElementsIncludingInsulations, 
                settingTemplate.Type == SettingTemplateType.Link
                );
            SetElementsTags(graphPaths);

            // Read after SetElementsTags so that tags deleted by alternate filters, clustering or
            // commit failures are no longer counted.
            var newTags = new HashSet<ElementId>(_newTags.Select(t => t.Id).ToList());

            return new TaggingResult(newTags, _oldTags);
        }

        private void InitializeProgressWindow(int countElements)
        {
            _progressbar.ActionTitle = ja.wn.IU();
            _progressbar.TotalStepCount = countElements;
            _progressbar.IsIndeterminate = false; ;
        }

        /// <summary>
        /// Builds _elementsCurrentTags from every tag in the view and fills _oldTags with the tags
        /// and spot elevations on the selection and its insulation. In link mode only linked
        /// element ids are kept for _oldTags; otherwise only host ids.
        /// </summary>
        private void FindAllCurrentElementTags(
            HashSet<LinkElementId> selectedElements,
            bool isLinkMode
            )
        {
            var comparer = new LinkElementIdComparer();
            // Adds the insulation of the selected elements, wrapped as ids built from the
            // insulation element id alone.
            var insulations = selectedElements.ToList().GetInsulations(_document, _activeView)
                .Select(x => new LinkElementId(x.Id));
            var selectedElementsIncludingInsulations = new HashSet<LinkElementId>(selectedElements.Union(insulations));

            //Keep only linked elements in link mode,
            //keep only host elements otherwise

            if (isLinkMode)
            {
                selectedElementsIncludingInsulations = selectedElementsIncludingInsulations
                    .Where(x => x.LinkInstanceId != ElementId.InvalidElementId).ToHashSet(comparer);
            }
            else
            {
                selectedElementsIncludingInsulations = selectedElementsIncludingInsulations
                    .Where(x => x.LinkInstanceId == ElementId.InvalidElementId).ToHashSet(comparer);
            }

            // When the view has a primary view (id value above zero), tags are collected from and
            // must be owned by the primary view; otherwise the active view itself is used.
            var activeViewId = _activeView.GetPrimaryViewId().GetIDValue() > 0 ? _activeView.GetPrimaryViewId() : _activeView.Id;

            var tagsCategories = ElementTypeRepository.GetTagsCategories();

            var multicategoryFilter = new ElementMulticategoryFilter(tagsCategories);

            // Only instances of the tag categories owned by that view are taken, each wrapped as a
            // tag proxy; elements with no proxy are dropped.
            List<ITagProxy> tags = new FilteredElementCollector(_document, activeViewId)
                .WherePasses(multicategoryFilter)
                .WhereElementIsNotElementType()
                .Where(t => t.OwnerViewId == activeViewId)
                .Select(e => e.ProxyTag())
                .Where(t => t != null)
                .ToList();


            // Tags with no tagged element cannot be keyed and are left out of the lookup.
            _elementsCurrentTags = tags.Where(t => t.TaggedElementId != null)
                .ToLookup(tag => tag.TaggedElementId,
                comparer);

            // Narrows to tags on selected elements or their insulation; only these become old
            // tags.
            tags = tags.Where(tag => selectedElementsIncludingInsulations.Contains(tag.TaggedElementId))
                .ToList();

            _oldTags = new HashSet<ElementId>(tags.Select(t => t.Id));

            // Spot elevations owned by the same view are also old tags when any of their
            // references points at a selected element.
            var spotDimensions = new FilteredElementCollector(_document, activeViewId)
                .WhereElementIsNotElementType()
                .OfCategory(BuiltInCategory.OST_SpotElevations)
                .OfClass(typeof(SpotDimension))
                .Where(t => t.OwnerViewId == activeViewId)
                .Cast<SpotDimension>();

            foreach (var spotDimension in spotDimensions)
            {
                foreach (Reference reference in spotDimension.References)
                {
                    if (selectedElementsIncludingInsulations.Contains(reference.ToLinkElementId()))
                    {
                        _oldTags.Add(spotDimension.Id);
                        // One matching reference is enough, so the remaining references are not
                        // checked.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Places tags for every run, then clusters, all inside one transaction. A cancellation
        /// throws out of the method before Commit, leaving the transaction uncommitted when the
        /// using declaration disposes it.
        /// </summary>
        private void SetElementsTags(IList<GraphRun<IGraphNode>> graphPaths)
        {
            _progressbar.ActionTitle = Properties.Resources.SetTagsProgressAcionTitle;
            // Deferred query over all run nodes; it is enumerated again for the log count and by
            // ClusterTags.
            var vertices = graphPaths.SelectMany(r => r.Nodes);

            using var currentTransaction = new Transaction(_document, Properties.Resources.TagginTransactionTitle);
            _logger.Information(ja.wn.Iu() + vertices.Count() + ja.wn.fj());
            currentTransaction.Start();

            foreach (List<IGraphNode> run in graphPaths.Select(x => x.Nodes))
            {
                SetElementsTagsWithoutTransaction(run);
                // Progress advances by the number of nodes in the run just processed.
                _progressbar.IncrementProgress(run.Count);

                // Cancellation is checked only between runs, so a run already started is finished
                // first.
                _progressbar.CancellationToken.Token.ThrowIfCancellationRequested();

            }

            // Clustering runs after every run is tagged and before Commit, so its deletions share
            // the same transaction.
            ClusterTags(vertices);

            var failureOptions = currentTransaction.GetFailureHandlingOptions();
            var failuresPreprocessor = new TaggingFailuresPreprocessor();
            // The preprocessor handles failures raised during Commit and records the ids of tags
            // it reports as failed.
            failureOptions.SetFailuresPreprocessor(failuresPreprocessor);
            currentTransaction.Commit(failureOptions);

            if (failuresPreprocessor.FailedTagIds.Count > 0)
            {
                // Tags reported as failed are removed so the result holds no ids for them.
                _newTags.RemoveWhere(t => failuresPreprocessor.FailedTagIds.Contains(t.Id));
            }

            _logger.Information(ja.wn.IV());

        }

        /// <summary>
        /// For each category whose tag settings enable clustering, clears the counter parameters on
        /// that category's run elements, groups the elements with DBSCAN, and removes repeated tags
        /// inside each cluster.
        /// </summary>
        private void ClusterTags(IEnumerable<IGraphNode> vertices)
        {
            var clusteringSettings = _settingTemplate.TagSettings
                .Where(t => t.TagClustering)
                .GroupBy(t => t.ElementCategoryId)
                .ToList();

            if (!clusteringSettings.Any())
                return;

            // Built once from _newTags before any deletion; RemoveTypicalTagsInCluster checks
            // IsValidObject to skip tags already deleted.
            var tagsLookup = _newTags.ToLookup(t => t.TaggedElementId, new LinkElementIdComparer());

            foreach (var settingsGrouped in clusteringSettings)
            {
                var categoryId = settingsGrouped.Key;
                // Compares the element's category id value with the setting group key; the
                // elements are taken from the run nodes, whether or not they received tags.
                var elements = vertices.Where(e => e.Element.Category.Id.GetIDValue() == categoryId).ToArray();
                var counterParameters = settingsGrouped.Where(t => t.TagClusterCounterParameter is { })
                    .Select(t => t.TagClusterCounterParameter)
                    .Distinct();

                foreach (var graphNode in elements)
                {
                    foreach (var tagClusteringParam in counterParameters)
                    {
                        // Clears each counter parameter first so that only elements that keep a
                        // clustered tag end up with a count; an element without the parameter is
                        // skipped.
                        graphNode.Element.LookupParameter(tagClusteringParam.Title)?.Set(string.Empty);
                    }
                }

                var clusters = ClusterElements(elements);

                foreach (var cluster in clusters)
                {
                    RemoveTypicalTagsInCluster(cluster, settingsGrouped.ToList(), tagsLookup);
                }
            }
        }

        /// <summary>
        /// For each tag setting, groups the still-valid new tags of that tag type in the cluster by
        /// their text. In every group with more than one tag it keeps the first, writes the group
        /// size to the counter parameter of the first tag's element, and deletes the rest. Example:
        /// three tags reading the same text give a count of "3" and two deletions.
        /// </summary>
        private void RemoveTypicalTagsInCluster(List<IGraphNode> cluster,
            List<TagSettingModel> tagSettings,
            ILookup<LinkElementId, ITagProxy> tagsLookup)
        {
            foreach (var tagSetting in tagSettings)
            {
                var clusterTags = cluster.SelectMany(e =>
                    tagsLookup[e.ElementId].Where(t => t.Element.IsValidObject
                    && t.GetTypeId().GetIDValue() == tagSetting.TagId));

                var tagsGrouped = clusterTags.GroupBy(t => t.TagText);

                foreach (var group in tagsGrouped)
                {
                    // A text that appears only once in the cluster keeps its tag and gets no
                    // count.
                    if (group.Count() <= 1)
                    {
                        continue;
                    }

                    var firstTag = group.First();
                    var firstTaggedElement = _document.GetLinkElement(firstTag.TaggedElementId);
                    // Only logs a warning; the loop continues, the counter write is skipped
                    // through the null-conditional call, and the duplicates are still deleted.
                    if (firstTaggedElement is null || !firstTaggedElement.IsValidObject)
                    {
                        _logger.Warning(ja.wn.Iv()
                            + firstTag.Id + ja.wn.IW());
                    }

                    var counterParameterName = tagSetting.TagClusterCounterParameter?.Title;
                    if (counterParameterName != null)
                    {
                        var actualClusterParameter = firstTaggedElement?.LookupParameter(counterParameterName);
                        actualClusterParameter?.Set(group.Count().ToString());
                    }

                    // Every tag after the first in the group is deleted through RemoveTag, which
                    // also drops it from _newTags and _oldTags.
                    var tagsToRemove = group.Skip(1).ToList();
                    tagsToRemove.ForEach(RemoveTag);
                }
            }
        }

        /// <summary>
        /// Groups nodes with DBSCAN using the straight-line distance between node locations, an
        /// epsilon of 20 in Revit's internal foot units, and a minimum of 2 points. Example: two
        /// nodes 15 ft apart are within epsilon of each other, while a node 25 ft from every other
        /// node is no node's neighbour. Only the groups returned in Clusters are used.
        /// </summary>
        private List<List<IGraphNode>> ClusterElements(IGraphNode[] graphNodes)
        {
            var dbscan = new DbscanAlgorithm<IGraphNode>((a, b) => a.Location.DistanceTo(b.Location));
            var dbSearchRadiusFoot = 20;
            var minimumPointsNumber = 2;

            var clusters = dbscan.ComputeClusterDbscan(graphNodes, epsilon: dbSearchRadiusFoot, minimumPointsNumber: minimumPointsNumber);
            var result = clusters.Clusters.Values
                .Select(v => v.Select(a => a.Feature).ToList()).ToList();

            return result;
        }

        /// <summary>
        /// Returns the view's existing tags on the element plus those on its lining and insulation;
        /// ids with no tags give empty sequences from the lookup.
        /// </summary>
        private List<ITagProxy> GetCurrentElementTagsInActiveView(LinkElementId elementId)
        {
            var currentTagsInActiveView = _elementsCurrentTags[elementId].ToList();
            foreach (var tempElementID in GetSubElements(elementId))
            {
                var tagsInActiveView = _elementsCurrentTags[tempElementID].ToList();
                currentTagsInActiveView.AddRange(tagsInActiveView);
            }

            return currentTagsInActiveView;
        }

        /// <summary>
        /// Returns the lining and insulation ids of the element, wrapped with the same link
        /// instance as the parent so they match keys in _elementsCurrentTags.
        /// </summary>
        private List<LinkElementId> GetSubElements(LinkElementId elementId)
        {
            List<ElementId> subElements = new List<ElementId>();
            Element element = _document.GetLinkElement(elementId);
            BuiltInCategory categoryId = (BuiltInCategory)element.Category.Id.GetIDValue();

            // A category missing from MechanicalElementsLookup has no lining or insulation to add.
            ElementInfoModel elementModel = _mechanicalElementsLookup[categoryId].FirstOrDefault();
            // A category missing from the lookup has no lining or insulation to add.
            if (elementModel is null)
                return new List<LinkElementId>();


            if (elementModel.LiningModel != null)
            {
                try
                {
                    // Uses the element's own document, which for a linked element is the link
                    // document. An ArgumentException from either query is swallowed and simply
                    // adds no ids.
                    ICollection<ElementId> liningIds = InsulationLiningBase.GetLiningIds(element.Document, element.Id);
                    subElements.AddRange(liningIds);
                }
                catch (Autodesk.Revit.Exceptions.ArgumentException)
                {
                }
            }

            if (elementModel.InsulationModel != null)
            {
                try
                {
                    ICollection<ElementId> insulationIds = InsulationLiningBase.GetInsulationIds(element.Document, element.Id);
                    subElements.AddRange(insulationIds);
                }
                catch (Autodesk.Revit.Exceptions.ArgumentException)
                {
                }
            }

            // Host elements get ids with no link instance; linked elements reuse the parent's link
            // instance id.
            List<LinkElementId> subElementIds = elementId.LinkInstanceId == ElementId.InvalidElementId ?
                subElements.Select(Id => new LinkElementId(Id)).ToList() :
                subElements.Select(Id => new LinkElementId(elementId.LinkInstanceId, Id)).ToList();

            return subElementIds;
        }

        /// <summary>
        /// Tags one run inside the caller's open transaction. For each node it creates the tags
        /// from SetSelectTags, lets AlternateTags delete those the alternate filters reject, and
        /// records the rest in _newTags.
        /// </summary>
        private void SetElementsTagsWithoutTransaction(List<IGraphNode> run)
        {
            // Each run starts with no run direction, so an absolute alignment in an earlier run
            // does not affect this one.
            _currentRunDirection = null;
            var elementTypeRepository = new ElementTypeRepository(_document);
            _alternateFilters = new List<ITagAlternateFilter>
            {
                new ElementParameterAlternateFilter(),
                new ElementDirectionAlternateFilter(),
                new ElementCountAlternateFilter(_activeView),
                new TagTextAlternateFilter(),
                new StartEndRouteAlternateFilter(run, _elementTagFilters)
            };

            foreach (IGraphNode node in run)
            {
                List<ITagProxy> newTags = SetSelectTags(node, run);
                List<ITagProxy> alternates = AlternateTags(node, newTags);
                alternates.ForEach(t => _newTags.Add(t));
            }
        }

        /// <summary>
        /// Keeps a tag when its tagged element is missing, when no setting for its tag type covers
        /// the element's type, or when the alternate filters pass it; any other tag is deleted at
        /// once.
        /// </summary>
        private List<ITagProxy> AlternateTags(IGraphNode node, IList<ITagProxy> newTags)
        {
            List<ITagProxy> allowedTags = new List<ITagProxy>();
            var tagSettingLookup = _settingTemplate.TagSettings.ToLookup(t => t.TagId);
            foreach (var tag in newTags)
            {
                LinkElement linkElement = tag.GetTaggedElement();
                if (linkElement == null)
                {
                    allowedTags.Add(tag);
                    continue;
                }

                // An element with no type id is given the invalid id value, which marks it as
                // having no type.
                long elementTypeId = linkElement.Element.GetTypeId()?.GetIDValue() ?? ElementId.InvalidElementId.GetIDValue();
                var elementHasNoType = elementTypeId == ElementId.InvalidElementId.GetIDValue();

                // When several settings use the same tag type, the first one that covers the
                // element's type decides; an element with no type matches the first setting of
                // that tag type.
                TagSettingModel assignedSettings = tagSettingLookup[tag.GetTypeId().GetIDValue()]
                   .FirstOrDefault(t => elementHasNoType ||
                   t.FamilyTypes.Any(x => x.Selected && x.Id == elementTypeId));

                if (assignedSettings is null || IsTagPassAlternateSettings(tag, node, assignedSettings))
                    allowedTags.Add(tag);
                else
                    RemoveTag(tag);
            }
            return allowedTags;
        }

        /// <summary>
        /// Rejects Spaces and Areas that come from a linked document, logging the element type
        /// name; all other elements pass.
        /// </summary>
        private bool ValidateElementForTagging(Element element)
        {
            if (element.Document.IsLinked && (element is Autodesk.Revit.DB.Mechanical.Space || element is Area))
            {
                _logger.LogAnnotationEvent(element, ja.wn.Iw() +
                    element.GetType().Name +
                    ja.wn.IX());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates the tags one node needs. Guards run in order: no element, already visited, wrong
        /// document kind for the template mode, rejected element kind, not visible, no matching
        /// setting. The node is marked visited before the later guards, so an element rejected here
        /// is not retried in another run.
        /// </summary>
        private List<ITagProxy> SetSelectTags(IGraphNode node, List<IGraphNode> run)
        {
            Element element = node.Element;
            if (element == null)
                return new List<ITagProxy>();
            if (_visitedNodes.Contains(node.ElementId))
                return new List<ITagProxy>();
            _visitedNodes.Add(node.ElementId);

            var isLinkMode = _settingTemplate.Type == SettingTemplateType.Link;

            // Link templates tag only elements from linked documents; other templates tag only
            // host elements.
            if (element.Document.IsLinked != isLinkMode)
            {
                return new List<ITagProxy>();
            }

            if (!ValidateElementForTagging(element))
            {
                return new List<ITagProxy>();
            }

            if (!_visibleElementsFilter.IsVisible(element))
            {
                _logger.LogAnnotationEvent(element, ja.wn.Ix());
                return new List<ITagProxy>();
            }

            var rotation = node.Rotation;
            var alignment = rotation.Alignment;

            //if element has manually set vertical or horizontal alignment then set global run alignment type
            if (alignment == Alignments.AbsoluteVertical || alignment == Alignments.AbsoluteHorizontal)
            {
                _currentRunDirection = alignment;
            }

            long elementCategory = element.Category.Id.GetIDValue();
            ElementInfoModel elementModel = _mechanicalElementsLookup[element.Category.ToBuiltInCategory()].FirstOrDefault();
            // When the element has no type id, -1 is used, which matches no selected family type.
            var elementTypeId = element.GetTypeId()?.GetIDValue() ?? -1;
            // An element counts as typeless when its model says NoTypes or its type id is invalid;
            // typeless elements match every valid setting of their category regardless of family
            // types.
            var elementHasNoType = elementModel?.NoTypes == true || element.GetTypeId() == ElementId.InvalidElementId;

            var tagSettings = _settingTemplate.TagSettings
                .Where(x => x.IsValidSetting)
                .ToList()
                .Where(t => t.ElementCategoryId == elementCategory && (elementHasNoType ||
                    t.FamilyTypes.Where(x => x.Selected).Select(x => x.Id).Contains(elementTypeId)))
                .Distinct(new TagSettingCompare())
                .ToList();

            _logger.LogAnnotationEvent(element, tagSettings.Any()
                ? ja.wn.IY() + tagSettings.Count + ja.wn.Iy()
                : ja.wn.IZ());

            if (!tagSettings.Any())
                return new List<ITagProxy>();

            var newTags = new List<ITagProxy>();
            // Existing tags come from the lookup built before the transaction, so only tags
            // present before this call prevent a new one.
            var existingTags = GetCurrentElementTagsInActiveView(node.ElementId);
            foreach (TagSettingModel currentTagInfo in tagSettings)
            {
                TagTypeModel tagType = _tagTypeRepository.TagTypesLookup[currentTagInfo.TagId]
                    .FirstOrDefault();
                if (tagType is null)
                    continue;

                // An existing tag of the same tag type on the element, its lining or its
                // insulation means this setting is already satisfied.
                Element existingTag = existingTags.FirstOrDefault(t => t.GetTypeId().GetIDValue() == tagType.TagId)?.Element;

                if (existingTag is { })
                {
                    _logger.LogAnnotationEvent(element, ja.wn.FP() + tagType.TagId + ja.wn.Iz());
                    continue;
                }

                // Insulation tag types are only placed when the element has insulation, and lining
                // tag types only when it has lining.
                if (ElementTypeRepository.InsulationTagCategories.Contains(tagType.Category))
                {
                    var insulationsIds = InsulationLiningBase.GetInsulationIds(element.Document, element.Id);
                    if (insulationsIds.Count == 0)
                    {
                        _logger.LogAnnotationEvent(element, ja.wn.FP() + tagType.TagId + ja.wn.iA());
                        continue;
                    }
                }
                else if (ElementTypeRepository.LiningTagsCategories.Contains(tagType.Category))
                {
                    var liningIds = InsulationLiningBase.GetLiningIds(element.Document, element.Id);
                    if (liningIds.Count == 0)
                    {
                        _logger.LogAnnotationEvent(element, ja.wn.FP() + tagType.TagId + ja.wn.ia());
                        continue;
                    }
                }

                if (!IsElementPassFilterSettings(element, currentTagInfo))
                    continue;

                // The tag type id must resolve to an ElementType in the host document; otherwise
                // the setting is skipped and logged.
                if (_document.GetElement(ElementExtensions.CreateElementId(tagType.TagId)) is not ElementType tagsFamily)
                {
                    _logger.LogAnnotationEvent(element, tagType.TypeName + ja.wn.iB());
                    continue;
                }

                XYZ leaderEndPoint = null;
                // A leader end point is only computed for route start and end settings, and may
                // still come back null.
                if (currentTagInfo.AlternateStartEndRoute)
                {
                    leaderEndPoint = GetLeaderEndPositionForStartAndEndOfRoute(node, run, currentTagInfo);
                }

                Element newTag = AddNewTag(element, node.ElementId, node.Rotation, currentTagInfo, tagsFamily, leaderEndPoint);



                // AddNewTag returns null when no placement position can be found.
                if (newTag == null)
                {
                    continue;
                }

                ITagProxy tagProxy = newTag.ProxyTag();
                // Applied after creation because the leader settings need the created tag; a null
                // end point leaves the tag unchanged.
                SetLeaderEndPositionForStartAndEndOfRoute(tagProxy, leaderEndPoint);
                if (newTag != null) newTags.Add(tagProxy);
            }
            return newTags;
        }

        /// <summary>
        /// Evaluates every alternate filter, with no short-circuit because of ToList. The tag
        /// passes when all filters skip or at least one passes, so a single pass outweighs any
        /// fails. Example: skip, fail, pass gives true; skip, skip gives true; skip, fail gives
        /// false and logs the failing filter names and reasons.
        /// </summary>
        private bool IsTagPassAlternateSettings(ITagProxy tag, IGraphNode node, TagSettingModel tagSetting)
        {
            var result = _alternateFilters.Select(f =>
            {
                var r = f.AllowElement(tag, node, tagSetting);
                return new { Filter = f, Result = r.Result, Reason = r.Reason };
            }).ToList();

            bool? resultIsPass = result.All(r => r.Result == TagAlternateFilter.AlternateFilterState.Skip) ||
                result.Any(r => r.Result == TagAlternateFilter.AlternateFilterState.Pass);

            if (!resultIsPass.Value)
            {
                var failedReasons = result.Where(r => r.Result == TagAlternateFilter.AlternateFilterState.Fail)
                    .Select(r => r.Filter.Name + ja.wn.Fg() + r.Reason);
                _logger.LogAnnotationEvent(node.Element, ja.wn.FP()
                    + tag.GetTypeId().GetIDValue() + ja.wn.ib() + string.Join(ja.wn.iC(), failedReasons));
            }

            return resultIsPass.Value;
        }

        /// <summary>
        /// Stops at the first filter that rejects the element and logs that filter's name with the
        /// tag type id.
        /// </summary>
        private bool IsElementPassFilterSettings(Element element, TagSettingModel tagSetting)
        {
            foreach (IElementTagFilter filter in _elementTagFilters)
            {
                if (!filter.AllowElement(element, tagSetting))
                {
                    var filterName = filter.Name;
                    _logger.LogAnnotationEvent(element, ja.wn.FP() + tagSetting.TagId + ja.wn.ic() + filterName + ja.wn.iD());
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Removes the tag from both tracking sets and deletes it from the document, which needs
        /// the open transaction.
        /// </summary>
        private void RemoveTag(ITagProxy tag)
        {
            if (_newTags.Contains(tag)) _newTags.Remove(tag);
            if (_oldTags.Contains(tag.Id)) _oldTags.Remove(tag.Id);
            _document.Delete(tag.Id);
        }

        /// <summary>
        /// Creates a family tag or a spot elevation for the element and then moves it to the helper
        /// point chosen in the setting. Any other tag type kind throws NotImplementedException.
        /// </summary>
        private Element AddNewTag(
            Element element,
            LinkElementId elementId,
            ElementRotation elementRotation,
            TagSettingModel tagSetting,
            ElementType tagType,
            XYZ leaderEndPoint)
        {

            // Host elements use the identity transform; linked elements use the link instance's
            // total transform to map link coordinates into host coordinates.
            Transform elementTransform = Transform.Identity;
            if (elementId.LinkInstanceId != ElementId.InvalidElementId)
            {
                var linkInstance = _document.GetElement(elementId.LinkInstanceId) as RevitLinkInstance;
                elementTransform = linkInstance?.GetTotalTransform();
            }

            Element newTag;

            if (tagType is FamilySymbol familySymbol)
            {
                TagOrientation orientation = TagOrientation.Horizontal;

                // Automatic rotation checks in order: a curve element that is a riser or dropper
                // stays horizontal; then vertical if the node is absolutely vertical, or the run
                // is absolutely vertical, or the node is vertical while the run has no absolute
                // direction. Example: a vertical node in an absolutely horizontal run stays
                // horizontal.
                if (tagSetting.TagRotation == TagRotationSetting.Auto)
                {
                    if (element.Location is LocationCurve && element.GetElementDirection(_document.ActiveView) == ElementDirection.RiserDropper)
                    {
                        orientation = TagOrientation.Horizontal;
                    }
                    else if (elementRotation.Alignment == Alignments.AbsoluteVertical)
                        orientation = TagOrientation.Vertical;
                    else if(_currentRunDirection == Alignments.AbsoluteVertical)
                        orientation = TagOrientation.Vertical;
                    else if (elementRotation.Alignment == Alignments.Vertical && !_currentRunDirection.HasValue)
                        orientation = TagOrientation.Vertical;
                }
                else
                {
                    orientation = tagSetting.TagRotation == TagRotationSetting.Vertical
                        ? TagOrientation.Vertical
                        : TagOrientation.Horizontal;
                }

                // The first position is found in the element's own coordinates and then mapped
                // into host coordinates.
                XYZ placementPosition = GetPlacementPosition(element, tagSetting);
                if (placementPosition is null) return null;

                placementPosition = elementTransform.OfPoint(placementPosition);

                newTag = _tagBuilder.AddNewTag(
                    element,
                    elementId.LinkInstanceId,
                    orientation,
                    placementPosition,
                    familySymbol);
            }
            else if (tagType is SpotDimensionType spotType)
            {
                // A computed route leader end, when present, is used as the spot reference point
                // instead of the element's placement position.
                XYZ placementPosition = leaderEndPoint ?? GetPlacementPosition(element, tagSetting);
                if (placementPosition is null) return null;

                var spotTagModel = new SpotTagModel
                {
                    ElementId = elementId,
                    RefPoint = placementPosition,
                    SpotDisplayElevation = tagSetting.SpotDisplayElevation ?? SpotDisplayElevationOption.ActualElevation,
                    SpotRelativeLevel = ElementExtensions.CreateElementId(tagSetting.SpotRelativeLevel)
                };
                newTag = _tagBuilder.CreateNewSpotElevationTag(spotTagModel, tagType);
            }
            else
            {
                throw new NotImplementedException(ja.wn.id());
            }

            // The created tag is then moved from its initial position to the helper point chosen
            // in the setting.
            CenterTagAtPosition(element, newTag, tagSetting, elementTransform);
            return newTag;
        }

        /// <summary>
        /// Moves the tag so its origin lands on the computed helper position; nothing happens when
        /// the tag or the position is null. Spot tags also shift their leader elbow by the same
        /// vector, and spatial tags whose location point falls outside their host get a leader.
        /// </summary>
        private void CenterTagAtPosition(Element hostElement, Element tag, TagSettingModel tagPosition, Transform hostElementTransform)
        {
            if (tag == null)
                return;

            ITagProxy tagProxy = tag.ProxyTag();
            XYZ placementPosition = CalculatePlacementPositionOnSetting(hostElement, hostElementTransform, tag, tagPosition.HelperPointId);
            if (placementPosition is null)
                return;

            XYZ tagOrigin = tagProxy.Origin;
            XYZ translation = placementPosition - tagOrigin;

            if (tagProxy is SpotTagProxy)
            {
                // The elbow is shifted before Move so the leader keeps its shape relative to the
                // moved tag.
                tagProxy.LeaderElbow += translation;
            }

            tagProxy.Move(translation);

            if (tagProxy is SpatialTagProxy spatialTag)
            {
                // The point is mapped back into the host element's coordinates before the test;
                // only an explicit false turns the leader on, while a null result leaves it
                // unchanged.
                bool? IsPointInside = spatialTag.Host.IsPointInside(hostElementTransform.Inverse.OfPoint(spatialTag.LocationPoint), _activeView);
                bool pointInSideIsFalse = false;

                if (IsPointInside == pointInSideIsFalse)
                {
                    spatialTag.HasLeader = true;
                }
            }
        }

        /// <summary>
        /// Returns the curve midpoint for curve elements, the location point for point elements,
        /// and otherwise the centre of the element's bounding box in the view, or null when it has
        /// none.
        /// </summary>
        private XYZ GetPlacementPosition(Element element, TagSettingModel tagPosition)
        {

            if (element.Location is LocationCurve curveLocation)
            {
                // With a bound curve the parameter is normalized, so 0.5 is halfway along the
                // curve's parameter range.
                return curveLocation.Curve.Evaluate(0.5, curveLocation.Curve.IsBound);
            }
            else if (element.Location is LocationPoint pointLocation)
            {
                return pointLocation.Point;
            }
            else // if element is not Line based or Point based, then fallback to using bounding box
            {
                var boundingBox = element.get_BoundingBox(_activeView);
                return boundingBox?.Center();
            }

        }

        /// <summary>
        /// Computes where a tag's centre should sit around the element's bounding box, on an axis
        /// along the element, or the view's right direction, and a perpendicular axis in the view
        /// plane. Names ending in OUT place the tag outside the box with a gap; other names align
        /// the tag edge with the element edge just inside it. Returns null when either bounding box
        /// is missing.
        /// </summary>
        private XYZ CalculatePlacementPositionOnSetting(Element element, Transform elementTransform, Element tagElement, string helperPointId)
        {
            // Straight elements use their line direction and Hermite splines use the chord between
            // their end points, both mapped through the link transform; all other elements keep
            // the view's right direction.
            var viewDirection = _activeView.RightDirection;
            if (element.Location is LocationCurve location)
            {
                var locationCurve = location.Curve;
                if (locationCurve is Line locationLine)
                {
                    viewDirection = locationLine.Direction.Normalize();
                    viewDirection = elementTransform.OfVector(viewDirection); //adjust view direction if element is in link
                }

                if(locationCurve is HermiteSpline locationHermite2)
                {
                    viewDirection = (locationHermite2.GetEndPoint(1) - locationHermite2.GetEndPoint(0)).Normalize();
                    viewDirection = elementTransform.OfVector(viewDirection);
                }
            }
            viewDirection = viewDirection.CorrectDirectionVector(_activeView);

            var elementBoundingBox = element.get_BoundingBox(_activeView);
            if (elementBoundingBox is null) return null;

            var tagBoundingBox = tagElement?.get_BoundingBox(_activeView);
            if (tagBoundingBox is null) return null;

            var elementCenterPoint = elementBoundingBox.Center();
            var tagCenterPoint = tagBoundingBox.Center();

            var elementBoundingBoxMinPoint = elementBoundingBox.Min;
            var elementBoundingBoxMaxPoint = elementBoundingBox.Max;

            viewDirection = viewDirection.CorrectDirectionVector(_activeView);
            // The perpendicular axis is the cross product of the view direction and the element
            // axis, so it lies in the view plane.
            var perpendicularDirection = _activeView.ViewDirection.CrossProduct(viewDirection).Normalize();

            // The gap between tag and element for outside positions, and the amount inside
            // positions are pulled in, both in feet.
            double distance = 1; // distance from the host bounding box
            double allowedError = 0.1;

            var direction_left = -viewDirection;
            var direction_right = viewDirection;
            var direction_top = perpendicularDirection;
            var direction_bottom = -perpendicularDirection;

            // Half extents are the box diagonal projected onto each axis. Example: a diagonal
            // projecting to 10 along the element axis gives an element half length of 5; a tag
            // projecting to 2 gives a tag half length of 1.
            var tagHalfLength = Math.Abs((tagBoundingBox.Max - tagBoundingBox.Min)
                .DotProduct(direction_right)) / 2.0;
            var tagHalfWidth = Math.Abs((tagBoundingBox.Max - tagBoundingBox.Min)
                .DotProduct(direction_top)) / 2.0;
            var elementHalfLength = Math.Abs((elementBoundingBoxMaxPoint - elementBoundingBoxMinPoint)
                .DotProduct(direction_left)) / 2.0;
            var elementHalfWidth = Math.Abs((elementBoundingBoxMaxPoint - elementBoundingBoxMinPoint)
                .DotProduct(direction_top)) / 2.0;

            var isTag_X_BiggerThanItsHost = tagHalfLength > elementHalfLength;
            var isTag_Y_BiggerThanItsHost = tagHalfWidth > elementHalfWidth;

            // Outside offsets place the tag centre so that its box clears the element by the gap:
            // with the numbers above, 5 + 1 + 1 = 7 from the element centre.
            var movementVector_left_out = direction_left.Multiply(elementHalfLength + tagHalfLength + distance);
            var movementVector_right_out = direction_right.Multiply(elementHalfLength + tagHalfLength + distance);
            var movementVector_top_out = direction_top.Multiply(elementHalfWidth + tagHalfWidth + distance);
            var movementVector_bottom_out = direction_bottom.Multiply(elementHalfWidth + tagHalfWidth + distance);

            // Inside offsets bring the tag edge to the element edge less the allowed error: 5 - 1
            // - 0.1 = 3.9. When the tag is larger than the element on that axis, the offset is the
            // element half extent less the error, 4.9.
            var movementVector_left = direction_left.Multiply(elementHalfLength + (isTag_X_BiggerThanItsHost ? 0 : -tagHalfLength) - allowedError);
            var movementVector_right = direction_right.Multiply(elementHalfLength + (isTag_X_BiggerThanItsHost ? 0 : -tagHalfLength) - allowedError);
            var movementVector_top = direction_top.Multiply(elementHalfWidth + (isTag_Y_BiggerThanItsHost ? 0 : -tagHalfWidth) - allowedError);
            var movementVector_bottom = direction_bottom.Multiply(elementHalfWidth + (isTag_Y_BiggerThanItsHost ? 0 : -tagHalfWidth) - allowedError);

            var movementVector = XYZ.Zero;

            // The helper point name is parsed case-insensitively; a name that does not parse, or a
            // value with no case here, leaves the zero offset, so the tag sits at the element's
            // box centre.
            if (Enum.TryParse(helperPointId, true, out TagHelperPointId pointId))
            {
                switch (pointId)
                {
                    case TagHelperPointId.CUSTOM_FLEX_TERMINAL:
                    case TagHelperPointId.CUSTOM_FLEX_SPIGOT:
                        FlexDuctPreferredLocationCalculator calculator = new(_document);
                        // Flex helper points are delegated to the flex duct calculator with twice
                        // the signed projection of the box diagonal on the axis, and its result is
                        // returned without the link transform applied here.
                        return calculator.CalculatePreferredLocation(element, (elementBoundingBoxMaxPoint - elementBoundingBoxMinPoint).DotProduct(viewDirection) * 2, pointId);
                    case TagHelperPointId.TOP_OUT_LEFT_OUT:
                        movementVector = movementVector_top_out + movementVector_left_out;
                        break;
                    case TagHelperPointId.TOP_LEFT_OUT:
                        movementVector = movementVector_top + movementVector_left_out;
                        break;
                    case TagHelperPointId.LEFT_OUT:
                        movementVector = movementVector_left_out;
                        break;
                    case TagHelperPointId.BOTTOM_LEFT_OUT:
                        movementVector = movementVector_bottom + movementVector_left_out;
                        break;
                    case TagHelperPointId.BOTTOM_OUT_LEFT_OUT:
                        movementVector = movementVector_bottom_out + movementVector_left_out;
                        break;

                    case TagHelperPointId.TOP_OUT_LEFT:
                        movementVector = movementVector_top_out + movementVector_left;
                        break;
                    case TagHelperPointId.TOP_LEFT:
                        movementVector = movementVector_top + movementVector_left;
                        break;
                    case TagHelperPointId.LEFT:
                        movementVector = movementVector_left;
                        break;
                    case TagHelperPointId.BOTTOM_LEFT:
                        movementVector = movementVector_bottom + movementVector_left;
                        break;
                    case TagHelperPointId.BOTTOM_OUT_LEFT:
                        movementVector = movementVector_bottom_out + movementVector_left;
                        break;

                    case TagHelperPointId.TOP_OUT:
                        movementVector = movementVector_top_out;
                        break;
                    case TagHelperPointId.TOP:
                        movementVector = movementVector_top;
                        break;
                    case TagHelperPointId.MIDDLE:
                        movementVector = XYZ.Zero;
                        break;
                    case TagHelperPointId.BOTTOM:
                        movementVector = movementVector_bottom;
                        break;
                    case TagHelperPointId.BOTTOM_OUT:
                        movementVector = movementVector_bottom_out;
                        break;

                    case TagHelperPointId.TOP_OUT_RIGHT:
                        movementVector = movementVector_top_out + movementVector_right;
                        break;
                    case TagHelperPointId.TOP_RIGHT:
                        movementVector = movementVector_top + movementVector_right;
                        break;
                    case TagHelperPointId.RIGHT:
                        movementVector = movementVector_right;
                        break;
                    case TagHelperPointId.BOTTOM_RIGHT:
                        movementVector = movementVector_bottom + movementVector_right;
                        break;
                    case TagHelperPointId.BOTTOM_OUT_RIGHT:
                        movementVector = movementVector_bottom_out + movementVector_right;
                        break;

                    case TagHelperPointId.TOP_OUT_RIGHT_OUT:
                        movementVector = movementVector_top_out + movementVector_right_out;
                        break;
                    case TagHelperPointId.TOP_RIGHT_OUT:
                        movementVector = movementVector_top + movementVector_right_out;
                        break;
                    case TagHelperPointId.RIGHT_OUT:
                    // The wire head helper point uses the same offset as RIGHT_OUT.
                    case TagHelperPointId.CUSTOM_WIRE_HEAD_OUT:
                        movementVector = movementVector_right_out;
                        break;
                    case TagHelperPointId.BOTTOM_RIGHT_OUT:
                        movementVector = movementVector_bottom + movementVector_right_out;
                        break;
                    case TagHelperPointId.BOTTOM_OUT_RIGHT_OUT:
                        movementVector = movementVector_bottom_out + movementVector_right_out;
                        break;
                }
            }

            // The offset is added to the bounding box centre and the result is mapped through the
            // link transform.
            return elementTransform.OfPoint(elementCenterPoint.Add(movementVector));
        }

        /// <summary>
        /// Makes the leader free-ended at the given point; a null point leaves the tag unchanged.
        /// </summary>
        private void SetLeaderEndPositionForStartAndEndOfRoute(ITagProxy tagProxy, XYZ leaderEndPosition)
        {
            if (leaderEndPosition != null)
            {

                tagProxy.HasLeader = true;
                tagProxy.LeaderEndCondition = LeaderEndCondition.Free;
                tagProxy.LeaderEnd = leaderEndPosition;
            }
        }

        /// <summary>
        /// Finds a leader end for tags placed at the ends of a route. Only the first and last run
        /// nodes of the setting's category that have curve locations and pass every element filter
        /// get a point; it is taken from a connector chosen by distance to the neighbouring run
        /// node. The point is then clipped to the crop boundary when outside the crop, or moved
        /// along the element by the route offset.
        /// </summary>
        private XYZ GetLeaderEndPositionForStartAndEndOfRoute(IGraphNode node, List<IGraphNode> run, TagSettingModel currentTagInfo)
        {
            XYZ leaderEndPosition = null;
            List<IGraphNode> filteredRunEnd = run
                .Where(x => (long)x.Element.Category.ToBuiltInCategory() == currentTagInfo.ElementCategoryId)
                .Where(x => x.Element.Location is LocationCurve)
                .Where(x => _elementTagFilters.TrueForAll(s => s.AllowElement(x.Element, currentTagInfo)))
                .ToList();

            // Nodes are compared as objects, so only the same node instance counts as the first
            // candidate.
            if (node == filteredRunEnd.FirstOrDefault())
            {
                if (filteredRunEnd.Count == 1)
                {
                    // When this node has a following run node, the connector nearest it is used;
                    // at the end of the run, the connector farthest from the previous node; in a
                    // one-node run, the first unconnected connector.
                    if (run.Count > run.IndexOf(node) + 1)
                    {
                        leaderEndPosition = node.Connectors.OrderBy(
                            x => run[run.IndexOf(node) + 1].Location.DistanceTo(x.Origin))
                            .ToList().FirstOrDefault().Origin;

                    }
                    else if (run.Count > 1)
                    {
                        leaderEndPosition = node.Connectors.OrderByDescending(
                            x => run[run.IndexOf(node) - 1].Location.DistanceTo(x.Origin))
                            .ToList().FirstOrDefault().Origin;
                    }
                    else if (node.Connectors.Any(x => (!x.IsConnected)))
                    {
                        leaderEndPosition = node.Connectors.Where(x => (!x.IsConnected)).FirstOrDefault().Origin;
                    }
                }
                else
                {
                    // With several candidates, the first one takes the connector farthest from the
                    // next run node.
                    leaderEndPosition = node.Connectors.OrderByDescending(
                         x => run[run.IndexOf(node) + 1].Location.DistanceTo(x.Origin))
                         .ToList().FirstOrDefault().Origin;
                }
            }
            else if (node == filteredRunEnd.LastOrDefault())
            {
                leaderEndPosition = node.Connectors.OrderByDescending(
                    x => run[run.IndexOf(node) - 1].Location.DistanceTo(x.Origin))
                    .ToList().FirstOrDefault().Origin;
            }

            if (leaderEndPosition != null)
            {
                XYZ startNode = leaderEndPosition;
                // The other end of the element is the first connector at a different position;
                // with none, the point is returned unmoved.
                XYZ endNode = node.Connectors.FirstOrDefault(x => !x.Origin.IsAlmostEqualTo(leaderEndPosition))?.Origin;
                if (endNode is null)
                {
                    return leaderEndPosition;
                }

                XYZ direction = endNode - startNode;
                double runLength = direction.GetLength();

                // A leader end outside the crop box is replaced by the nearest crossing of the
                // element's projected line with the crop boundary; without a view plane the method
                // returns null.
                if (_activeView.CropBoxActive && !_activeView.CropBox.IsPointInsideBoundingBox(leaderEndPosition, _activeView.ViewDirection))
                {
                    if (_activeViewPlane == null)
                    {
                        return null;
                    }
                    XYZ startNodeProjectedOnPlane = _activeViewPlane.ProjectOnto(startNode);
                    XYZ endNodeProjectedOnPlane = _activeViewPlane.ProjectOnto(endNode);

                    // When both ends project onto the same point, the element is seen end-on and
                    // the start point is returned.
                    if (startNodeProjectedOnPlane.IsAlmostEqualTo(endNodeProjectedOnPlane))
                    {
                        return startNode;
                    }

                    XYZ iPoint = _activeViewBoundaries.GetIntersectionPoints(startNodeProjectedOnPlane, endNodeProjectedOnPlane)
                        .OrderBy(pt => pt.DistanceTo(startNode)).FirstOrDefault();

                    leaderEndPosition = iPoint ?? leaderEndPosition;

                }
                else if (runLength >= RevitApplication.OffsetFromStartEndRoute * 2)
                {
                    XYZ direction_normal = direction.Normalize() * RevitApplication.OffsetFromStartEndRoute;
                    startNode = startNode + direction_normal;
                    leaderEndPosition = startNode;
                }
            }
            return leaderEndPosition;
        }
    }
}
