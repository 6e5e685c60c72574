/*
 * Turns runs of graph nodes into dimensions in one Revit view, then gathers them into groups of
 * measured dimension models. CreateDimensions drives the pipeline. BuildDimensions opens one
 * transaction and builds adjacency graphs from each run's head element. It asks
 * CreateRunDimensions for each run's dimensions, which are checked against the dimensions already
 * in the view, created through DimensionBuilder and pruned to the shortest per side.
 * CreateDimenionGroups then groups the models by run and setting, and RemoveDimensionsInGroups
 * deletes the Revit dimension behind each grouped model in a second transaction, leaving models
 * whose Dimension is null. Reading settings of dimension types are cached per type for the life of
 * the service.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Managers;
using RalviNix.SmartAnnotation.Managers.BoundingBoxCalculate;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Models.ElementReference;
using RalviNix.SmartAnnotation.Models.Graph;
using RalviNix.SmartAnnotation.Repositories;
using RalviNix.SmartAnnotation.Views;
using Serilog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace RalviNix.SmartAnnotation.Services
{
    /// <summary>
    /// Holds one document and one view for its whole life; every collector, reference lookup and
    /// created dimension is bound to that view.
    /// </summary>
    internal class DimensioningService : IDimensioningService
    {
        /// <summary>
        /// Reading convention and leader display condition read from a dimension type; they set
        /// each model's TextOrientation and LeaderDisplayCondition.
        /// </summary>
        private readonly record struct DimensionTypeSettings(DimensionReadConvention ReadConvention, DimLeaderDisplayCondition LeaderDisplayCondition);
        /// <summary>
        /// Cache filled by GetDimensionTypeSettings, keyed by dimension type id, so each type's
        /// parameters are read once per service instance.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<Autodesk.Revit.DB.ElementId, DimensionTypeSettings> _dimensionTypeSettings = new System.Collections.Generic.Dictionary<ElementId, DimensionTypeSettings>();

        private readonly Document _document;
        private readonly ElementReferencesService _referencesService;
        private readonly DimensionBuilder _dimensionBuilder;
        private readonly ILogger _logger;
        private readonly IActionProgressHandler? _actionProgressHandler;
        private readonly View _view;

        /// <summary>
        /// Used both as the number of decimals that dimension values are rounded to and as the
        /// count of direction groups kept per source element in FilterDimensionsByDirection.
        /// </summary>
        private const int DimensionGroupsValuePrecision = 2;

        /// <summary>
        /// The references service and the dimension builder are created here from the same document
        /// and view, so they resolve references against the same view as the rest of the service.
        /// </summary>
        public DimensioningService(Document document, View view, ILogger logger, IActionProgressHandler? actionProgressHandler = null)
        {
            _document = document;
            _view = view;
            _logger = logger;
            _actionProgressHandler = actionProgressHandler;
            // Shared by CreateRunDimensions and the adjacency graph builder, so source and target
            // references come from the same service.
            _referencesService = new ElementReferencesService(document, _view);
            _dimensionBuilder = new DimensionBuilder(_document, _view, _logger);
        }

        /// <summary>
        /// Create Dimensions from selection.
        /// Groups dimensions at least one time.
        /// </summary>
        /// <param name="selectedElements">Elements to dimension</param>
        /// <param name="settingTemplate">Settings</param>
        /// <returns>Created and grouped dimensions</returns>
        public DimensioningResult CreateDimensions(IList<LinkElementId> selectedElements, SettingTemplateModel settingTemplate)
        {
            // Builds the runs from the selection first, then takes the same path as the overload
            // that receives runs directly.
            var runBuilder = new GraphRunBuilder(_document, _view);
            var graphPaths = runBuilder.BuildDimensionGraphRun(selectedElements);

            return CreateDimensions(graphPaths, settingTemplate);
        }

        /// <summary>
        /// Does nothing when no progress handler was passed in; otherwise it sets one step per run,
        /// matching the one IncrementProgress call per run in BuildDimensions.
        /// </summary>
        private void SetActionProgressHandler(int totalSteps)
        {
            if (_actionProgressHandler == null)
                return;
            
            _actionProgressHandler.ActionTitle = "Set Dimensions";
            _actionProgressHandler.TotalStepCount = totalSteps;
        }

        /// <summary>
        /// Create Dimensions from graph runs.
        /// Groups dimensions at least one time.
        /// </summary>
        /// <param name="graphPaths">Runs of elements to dimension</param>
        /// <param name="settingTemplate">Settings</param>
        /// <returns>Created and grouped dimensions</returns>
        public DimensioningResult CreateDimensions(IList<GraphRun<IGraphNode>> graphPaths, SettingTemplateModel settingTemplate)
        {
            if (!settingTemplate.ContainsDimensionSettings)
                return DimensioningResult.Empty;

            var result = new DimensioningResult();

            var allDimensions = BuildDimensions(graphPaths, settingTemplate);

            // Grouping has to run before the deletion below, because it reads values, orientations
            // and references from the dimensions just created.
            var groupedDimensions = CreateDimenionGroups(allDimensions);

            // After this step each grouped model keeps its measured data but no longer points at a
            // Revit element.
            groupedDimensions = RemoveDimensionsInGroups(groupedDimensions);

            result.DimensionGroups.AddRange(groupedDimensions);

            return result;
        }

        /// <summary>
        /// Creates every run's dimensions inside a single transaction named "Create dimensions".
        /// When cancellation throws, the using block is left without Commit and the changes made so
        /// far are discarded with the transaction.
        /// </summary>
        internal List<DimensionModel> BuildDimensions(IList<GraphRun<IGraphNode>> graphPaths, SettingTemplateModel settingTemplate)
        {
            var boundingBoxManager = new DimensionBoundingBoxCalculator(_view, _logger);
            // Dimensions already in the view are gathered before anything is created, so the
            // lookup only describes dimensions that existed beforehand.
            var currentDimensions = GetCurrentDimensions(_view);
            var currentDimensionReferenceLookup = BuildCurrentDimensionsReferenceLookup(currentDimensions);

            DebugRuns(graphPaths);

            SetActionProgressHandler(graphPaths.Count);

            // Adjacency graphs are built once from the head element of every run and then shared
            // by all runs in the loop below.
            var runElements = graphPaths.Select(r => r.Head.Element).ToList();
            var adjacencyGraphBuilder = new DimensioningAdjacencyGraphBuilder(_view, settingTemplate, _referencesService);
            var adjacencyGraphs = adjacencyGraphBuilder.Build(runElements);

            var createdDimensions = new List<DimensionModel>();

            using (var transaction = new Transaction(_document))
            {
                transaction.Start($"Create dimensions");
                foreach (var graphRun in graphPaths)
                {
                    // Checked before each run, so cancellation is seen at most one run late.
                    _actionProgressHandler?.CancellationToken.Token.ThrowIfCancellationRequested();
                    _actionProgressHandler?.IncrementProgress(1);

                    // Dimensions that are pruned inside this call are also deleted inside this
                    // transaction.
                    var runDimensions = CreateRunDimensions(boundingBoxManager, graphRun, settingTemplate, currentDimensionReferenceLookup, adjacencyGraphs);

                    createdDimensions.AddRange(runDimensions);
                }
                transaction.Commit();
            }

            return createdDimensions;
        }

        /// <summary>
        /// Models are grouped by the pair of run index and setting model, so dimensions from
        /// different runs or from different settings never share a group.
        /// </summary>
        internal List<DimensionGroup> CreateDimenionGroups(List<DimensionModel> createdDimensions)
        {
            var groups = new List<DimensionGroup>();

            var runGroups = createdDimensions.GroupBy(d => (d.RunIndex, d.DimensionSettingModel));
            foreach (var runGroup in runGroups)
            {
                var groupedDimensions = GroupDimensionsInRun(runGroup);

                groups.AddRange(groupedDimensions);
            }

            return groups;
        }

        /// <summary>
        /// Compiled in only for DEBUG builds; it writes each run's host element ids, longest run
        /// first.
        /// </summary>
        [Conditional("DEBUG")]
        private void DebugRuns(IList<GraphRun<IGraphNode>> runs)
        {
            Debug.WriteLine("Dimension runs");
            foreach (var run in runs.OrderByDescending(r => r.Nodes.Count))
            {
                var runElementsIds = run.Nodes.Select(n => $"{n.ElementId.HostElementId}");
                Debug.WriteLine(string.Join(",", runElementsIds));
            }
        }

        /// <summary>
        /// FilteredElementCollector with a view id returns only the dimensions visible in that
        /// view.
        /// </summary>
        private IList<Dimension> GetCurrentDimensions(View activeView)
        {
            return new FilteredElementCollector(_document, activeView.Id)
                        .OfClass(typeof(Dimension))
                        .Cast<Dimension>()
                        .ToList();
        }

        /// <summary>
        /// Deletes the Revit dimension of every grouped model whose element id is valid, then sets
        /// Dimension to null, so callers must not expect the returned models to point at live
        /// elements.
        /// </summary>
        private List<DimensionGroup> RemoveDimensionsInGroups(List<DimensionGroup> dimensionGroups)
        {
            using (var transaction = new Transaction(_document))
            {
                transaction.Start($"Remove dimensions in groups");
                foreach (var dimensionGroup in dimensionGroups)
                {
                    foreach (var dimension in dimensionGroup.Dimensions)
                    {
                        if (dimension.Dimension.Id.Equals(ElementId.InvalidElementId))
                            continue;
                        _document.Delete(dimension.Dimension.Id);
                        dimension.Dimension = null;
                    }
                }
                transaction.Commit();
            }

            return dimensionGroups;
        }

        /// <summary>
        /// Walks the dimensions grouped by the element of their first reference and either starts a
        /// new group or merges into the previous one. When a source element yields more than one
        /// direction group, or any opening dimension, all of those groups are added as they stand
        /// and merging restarts.
        /// </summary>
        private IList<DimensionGroup> GroupDimensionsInRun(IEnumerable<DimensionModel> dimensions)
        {
            var byGroupDimensions = dimensions.GroupBy(d => d.FirstReference.Element.Id);

            var groups = new List<DimensionGroup>();

            DimensionGroup? last = null;

            foreach (var group in byGroupDimensions)
            {
                if (!group.Any())
                    continue;

                var net = GroupDimensionsByDirection(group).ToList();

                if (net.Count > 1)
                {
                    groups.AddRange(net);
                    // Resetting last stops the next element from merging into a group that came
                    // from a split element.
                    last = null;
                    continue;
                }

                var current = net.First();

                //Check if there are equal dimensions in last and current groups
                var hasEqualDimensions = true;

                // Groups the previous group's values by source element; each such set must share
                // at least one rounded value with the current group. Example: last holds values
                // {1.25, 2.5} from element A and current holds {2.5}, so the check passes.
                var heDim0 = last?.Dimensions.GroupBy(dim => dim.FirstReference.Element.Id).Select(d => d.Select(a => a.Value));
                var heDim1 = current.Dimensions.Select(t => t.Value);
                // When there is no previous group, heDim0 is null and the merge is refused, so the
                // first group of a run is always added as a new group.
                hasEqualDimensions &= heDim0 != null && heDim0.All(v => v.Intersect(heDim1).Any());

                hasEqualDimensions &= current.Orientation.Equals(last?.Orientation);

                // Target references must match in the same order; with no previous group an empty
                // set is compared instead.
                hasEqualDimensions &= current.TargetReferences.SequenceEqual(last?.TargetReferences ?? new HashSet<string>());

                if (!hasEqualDimensions)
                {
                    last = current;
                    groups.Add(current);
                    continue;
                }

                // On a merge the current group is not added; its dimensions are appended to the
                // previous group, which stays the merge target for the next element.
                last.Dimensions.AddRange(current.Dimensions);
            }

            // Drops any group left with no dimensions before returning.
            var filterGroups = groups.Where(g => g.Dimensions.Any()).ToList();
            return filterGroups;
        }

        /// <summary>
        /// Dimensions whose two references sit on the same element are openings; each becomes a
        /// group of its own. The others are split by direction with the comparer built with a
        /// tolerance of 0.001, one group per direction.
        /// </summary>
        private IEnumerable<DimensionGroup> GroupDimensionsByDirection(IEnumerable<DimensionModel> dimensions)
        {
            var oppenningDimensions = dimensions.Where(d => d.FirstReference.Element.Id == d.SecondReference.Element.Id);
            if (oppenningDimensions.Any())
            {
                foreach (var dimension in oppenningDimensions)
                {
                    yield return new DimensionGroup
                    {
                        Dimensions = new List<DimensionModel> { dimension },
                    };
                }
            }

            var normalDimensions = dimensions.Where(d => d.FirstReference.Element.Id != d.SecondReference.Element.Id);
            var groups = normalDimensions.GroupBy(d => d.Direction, new XYZEqualityComparer(0.001));
            foreach (var group in groups)
            {
                yield return new DimensionGroup
                {
                    Dimensions = group.ToList(),
                };
            }
        }

        /// <summary>
        /// Turns one run into dimension models. First it collects requests per node and matching
        /// setting: opening widths, then source-to-target pairs found through the adjacency graphs.
        /// It drops requests already dimensioned in the view, creates the rest, and checks each
        /// one. Finally it prunes the result with FilterDimensionsByDirection.
        /// </summary>
        private IList<DimensionModel> CreateRunDimensions
        (
            DimensionBoundingBoxCalculator boundingBoxManager,
            GraphRun<IGraphNode> run,
            SettingTemplateModel settingTemplate,
            IReadOnlyDictionary<ElementId, List<Tuple<Reference, Reference>>> currentDimensionReferenceLookup,
            IList<DimensioningAdjacencyGraph> adjacencyGraphs
        )
        {
            var created = new List<DimensionModel>();
            var requests = new List<DimensionRequest>();

            // The run's total length is what each setting's MinRunLengthFilter is compared with;
            // chain dimensioning skips that filter.
            var runLength = run.Nodes.Sum(n => n.Length);

            foreach (var graphNode in run.Nodes)
            {
                var element = graphNode.Element;
                var elementBuiltInCategory = element.Category.ToBuiltInCategory();
                var elementTypeId = element.GetTypeId().GetIDValue();

                // A setting applies when its source category matches the element's category and
                // its type list is null or holds the element's type id. Example: with
                // MinRunLengthFilter 10 and nodes of length 4 and 5, runLength is 9 and the
                // setting is skipped unless the template is a chain dimension.
                var dimensionSettings = settingTemplate.DimensionSettings
                                            .Where(t => t.SourceElementCategory == elementBuiltInCategory)
                                            .Where(t => t.SelectedElementTypes?.Contains(elementTypeId) ?? true)
                                            .Where(t => settingTemplate.IsChainDimension || runLength.IsGreaterOrAlmostEqual(t.MinRunLengthFilter))
                                            .ToList();

                if (!dimensionSettings.Any())
                    continue;

                var isCurveElement = ElementTypeRepository.MechanicalElementsLookup[element.Category.ToBuiltInCategory()].IsCurveElement;

                foreach (var dimensionSetting in dimensionSettings)
                {
                    // In chain mode each node looks up its own neighbours; otherwise every node in
                    // the run uses the neighbours of the run head's element.
                    var lookupNode = settingTemplate.IsChainDimension ? graphNode : run.Head;

                    // Only graphs built for this setting are searched. A target counts as a chain
                    // when its category id equals the source element's category id.
                    var pathElements = adjacencyGraphs
                                        .Where(g => g.SettingId == dimensionSetting.Id)
                                        .SelectMany(t => t.FindAdjacentElements(lookupNode.Element))
                                        .Select(e => new { e.Target.Reference.Element, e.Direction, ChainPathId = e.PathId, IsChain = e.Target.Reference.Element.Category.Id == element.Category.Id, e.Target.LinkElementId })
                                        .ToList();

                    if (!pathElements.Any())
                        continue;

                    // Keeps targets of the setting's target category and all chain targets,
                    // whatever their category.
                    var pathElementsFiltered = pathElements
                                                .Where(e => e.Element.Category.ToBuiltInCategory() == dimensionSetting.TargetElementCategory || e.IsChain)
                                                .ToList();

                    if (!pathElementsFiltered.Any())
                        continue;

                    var dimensionSourceReference = dimensionSetting.SourceReference;
                    var sourceReferencePlacement = dimensionSourceReference.ToReferenceType();
                    // References are taken from the node's own element even when the adjacency
                    // lookup used the run head.
                    var elementOriginReferences = _referencesService.GetReferences(element, sourceReferencePlacement).ToList();

                    if (!elementOriginReferences.Any())
                    {
                        _logger.Warning($"Could not find reference of type: {sourceReferencePlacement} over {element.Category.Name}. ElementId: {element.Id}");
                        continue;
                    }

                    //This creates a dimension between left and right faces of an opening (always visible)
                    if (dimensionSourceReference == DimensionPlacement.Opening)
                    {
                        // Opening faces are grouped by facing direction with the comparer built
                        // with 1e-09; only a direction with exactly two faces yields a dimension.
                        // The line between them runs along the cross product of that facing
                        // direction and the view direction.
                        var facingDirectionsOfOpening = elementOriginReferences.GroupBy(x => ((FaceReference)x).Direction, new XYZEqualityComparer(1e-09));

                        foreach (var facingDirectionOfOpening in facingDirectionsOfOpening)
                        {
                            if (facingDirectionOfOpening.Count() == 2)
                            {
                                var dimensionDirection = facingDirectionOfOpening.Key.CrossProduct(_view.ViewDirection);

                                var first = new ReferenceRequest(facingDirectionOfOpening.First(), dimensionSourceReference);
                                var second = new ReferenceRequest(facingDirectionOfOpening.Last(), dimensionSourceReference);

                                // Takes the chain path id of the first neighbour whose direction
                                // is parallel or antiparallel to the dimension line (absolute dot
                                // product close to 1), or 0 when none is.
                                var chainIdAligned = pathElements.FirstOrDefault(e => Math.Abs((e.Direction.DotProduct(dimensionDirection))).IsAlmostEqual(1d))?.ChainPathId ?? 0;
                                var openingDimensionRequest = new DimensionRequest(first, second, dimensionSetting.DimensionStyle.Id, dimensionDirection, chainIdAligned, dimensionSetting);
                                requests.Add(openingDimensionRequest);
                            }
                        }
                    }

                    // Each source reference is paired with the references of every filtered
                    // neighbour. Chain neighbours are read with the source placement and other
                    // neighbours with the setting's target placement, both resolved through the
                    // neighbour's link instance.
                    foreach (var sourceReference in elementOriginReferences)
                    {
                        var targets = pathElementsFiltered
                                        .SelectMany(e =>
                                        {
                                            var references = e.IsChain
                                                ? _referencesService.GetReferences(e.Element, sourceReferencePlacement, e.LinkElementId.LinkInstanceId)
                                                : _referencesService.GetReferences(e.Element, dimensionSetting.TargetReference.ToReferenceType(), e.LinkElementId.LinkInstanceId);

                                            // Records where each target reference lies relative to
                                            // the current source reference in this view; the
                                            // location filter below uses it.
                                            return references.Select(r => new { Reference = r, Direction = e.Direction, IsChain = e.IsChain, ChainPathId = e.ChainPathId, ReferenceLocation = sourceReference.CalculateTargetLocation(r, _view) });
                                        })
                                        .ToList();

                        // A run counts as curvy when any target belongs to a chain path, that is,
                        // has a ChainPathId above 0.
                        var isCurvyDimension = targets.Any(t => t.ChainPathId > 0);

                        if (!sourceReference.SupportsTargetPlacement(dimensionSetting.TargetReference))
                        {
                            continue;
                        }
                        
                        if (sourceReference is FaceReference faceReference)
                        {
                            // For a face on a curve element in a curvy run, the chain reference
                            // line comes from the first graph whose direction is parallel to the
                            // face's direction. The face is skipped when it is a Top face and that
                            // line lies Above, or a Bottom face and the line lies anywhere else.
                            if (isCurvyDimension && isCurveElement)
                            {
                                var chainReferenceLine = adjacencyGraphs
                                    .FirstOrDefault(g => Math.Abs(g.Direction.DotProduct(faceReference.Direction)).IsAlmostEqual(1d))?.FindChainReferenceLine(element);

                                var location = faceReference.CalculateTargetLocation(chainReferenceLine, _view);
                                if (faceReference.FaceType == (location == ReferenceLocation.Above ? FaceType.Top : FaceType.Bottom) )
                                    continue; // chain reference line is not required    
                            }
                        }

                        // In every other case targets are kept only when their location is among
                        // the flags that the source expects for the setting's target reference.
                        if (!isCurvyDimension || !isCurveElement || sourceReference is not FaceReference)
                        {

                            var targetRefLocation = sourceReference.GetExpectedTargetLocation(dimensionSetting.TargetReference);
                            targets = targets.Where(r => targetRefLocation.HasFlag(r.ReferenceLocation)).ToList();
                        }

                        foreach (var target in targets)
                        {
                            //Em uma estrutura de multicamadas saber se queremos o centro delas
                            if (!sourceReference.IsCompatibleFacePair(target.Reference, isCurveElement))
                                continue;

                            var first = new ReferenceRequest(sourceReference, dimensionSourceReference);
                            var second = new ReferenceRequest(target.Reference, dimensionSetting.TargetReference);
                            var dimRequest = new DimensionRequest(first, second, dimensionSetting.DimensionStyle.Id, target.Direction, target.ChainPathId, dimensionSetting);

                            requests.Add(dimRequest);
                        }
                    }
                }
            }

            //Do not repeat recurrent dimensions
            var filteredBasedOnExistingDimsInView = requests
                                                        .Where(r => currentDimensionReferenceLookup.ContainsKey(r.Source.Reference.Element.Id))
                                                        .Where(r => currentDimensionReferenceLookup[r.Source.Reference.Element.Id]
                                                                    .Any(reference => r.Source.Reference.Equals(reference.Item1) && r.Target.Reference.Equals(reference.Item2)))
                                                        .ToList();

            var newDimensionsToCreate = new List<DimensionRequest>();
            // A request is skipped when any already-dimensioned request has the same source and
            // target placement. One match therefore suppresses every request in this run with that
            // placement pair, not only the exact reference pair.
            foreach (var request in requests)
            {
                if (!filteredBasedOnExistingDimsInView.Any(r => r.Source.Placement == request.Source.Placement && r.Target.Placement == request.Target.Placement))
                    newDimensionsToCreate.Add(request);
            }

            foreach (var request in newDimensionsToCreate)
            {
                var source = request.Source.Reference;
                var target = request.Target.Reference;

                try
                {
                    // Each request is tried on its own, so an exception logs a warning and the
                    // loop moves on to the next request.
                    var dim = _dimensionBuilder.CreateDimension(source, target, request.DimensionStyleId, request.Direction);

                    if (dim == null)
                        continue;

                    var bb = dim.get_BoundingBox(_view);
                    // A dimension with no bounding box in the view is deleted at once and gives no
                    // model.
                    if (bb == null)
                    {
                        _document.Delete(dim.Id);
                        continue;
                    }

                    // For a straight dimension, a line that is not parallel or antiparallel to the
                    // requested direction is deleted. Requests without a direction, or dimensions
                    // without a Line curve, skip this check.
                    if (request.Direction != null && dim.Curve is Autodesk.Revit.DB.Line dimLine)
                    {
                        if (!Math.Abs(dimLine.Direction.DotProduct(request.Direction)).IsAlmostEqual(1.0))
                        {
                            _document.Delete(dim.Id);
                            continue;
                        }
                    }

                    var dimensionTypeSettings = GetDimensionTypeSettings(dim);

                    var (dimReadConvention, dimLeaderDisplayCondition) = dimensionTypeSettings;

                    // Value is rounded to two decimals so that equal dimensions compare equal when
                    // groups are merged. With the ABOVE reading convention the text is treated as
                    // horizontal; otherwise it follows the orientation of the dimension's curve.
                    var createdDimension = new DimensionModel()
                    {
                        RunIndex = run.Index,
                        Orientation = dim.Curve.GetOrientation(_view),
                        Direction = (dim.Curve as Line)?.Direction ?? XYZ.Zero,
                        Dimension = dim,
                        Origin = dim.Origin,
                        TextOrientation = dimReadConvention == DimensionReadConvention.ABOVE ? ElementOrientation.Horizontal : dim.Curve.GetOrientation(_view),
                        Value = Math.Round(dim.Value.GetValueOrDefault(), DimensionGroupsValuePrecision),
                        BoundingBox = boundingBoxManager.Calculate(dim),
                        TextPosition = dim.TextPosition,
                        DimensionStyleId = dim.DimensionType.Id,
                        FirstReference = source,
                        SecondReference = target,
                        ChainPathId = request.ChainPathId,
                        DimensionSettingModel = request.Setting,
                        LeaderDisplayCondition = dimLeaderDisplayCondition,
                    };

                    created.Add(createdDimension);
                }
                catch (Exception ex)
                {
                    _logger.Warning($"Error on create dimension: {ex.Message}");
                }
            }

            // Pruning runs inside the caller's transaction, because it deletes the dimensions it
            // discards.
            created = FilterDimensionsByDirection(created);
            return created;
        }

        /// <summary>
        /// When a parameter is missing from the type, the defaults are HORIZONTAL_AUTOMATIC for
        /// reading and UnderPointDivergenceThreshold for leaders; the default result is cached like
        /// any other.
        /// </summary>
        private DimensionTypeSettings GetDimensionTypeSettings(Dimension dimension)
        {
            var typeElementId = dimension.GetTypeId();

            if (_dimensionTypeSettings.TryGetValue(typeElementId, out var cachedResult))
                return cachedResult;

            var dimensionType = dimension.DimensionType;

            var result = new DimensionTypeSettings(
                ReadConvention: (DimensionReadConvention)(dimensionType.get_Parameter(BuiltInParameter.READING_TYPE)?.AsInteger() ?? (int)DimensionReadConvention.HORIZONTAL_AUTOMATIC),
                LeaderDisplayCondition: (DimLeaderDisplayCondition)(dimensionType.get_Parameter(BuiltInParameter.DIM_LEADER_CONDITION)?.AsInteger() ?? (int)DimLeaderDisplayCondition.UnderPointDivergenceThreshold)
            );

            _dimensionTypeSettings[typeElementId] = result;
            return result;
        }

        /// <summary>
        /// Opening dimensions are kept aside and appended unchanged at the end. The rest are
        /// grouped by setting model and then by the element of their first reference. The direction
        /// groups are ordered by their smallest value and at most two are kept. Every dimension of
        /// a setting group that is not kept is deleted from the document.
        /// </summary>
        public List<DimensionModel> FilterDimensionsByDirection(List<DimensionModel> allDimensions)
        {
            var groupedDimensionslst = new List<DimensionModel>();

            var filteredDimensions = allDimensions.Where(d => d.FirstReference.Element.Id != d.SecondReference.Element.Id);

            var groupedBySettings = filteredDimensions.GroupBy(d => d.DimensionSettingModel);

            foreach (var settingGroup in groupedBySettings)
            {
                // Groups whose setting is null are passed over: they are neither kept nor deleted
                // here.
                if (settingGroup.Key == null) // Skip Circular Dimensions
                    continue;

                var groupedDims = new List<DimensionModel>();
                var seenDims = new HashSet<DimensionModel>();

                foreach (var dim in settingGroup.GroupBy(d => d.FirstReference.Element.Id))
                {
                    var dimsByDirection = dim.GroupBy(d => d.Direction, new XYZEqualityComparer(1e-09))
                                                .OrderBy(g => g.Min(x => x.Value))
                                                .Take(DimensionGroupsValuePrecision)
                                                .ToList();

                    foreach (var dims in dimsByDirection)
                    {
                        // Splits the dimensions of one direction by which side the target lies on,
                        // using the sign of the dot product between the dimension direction and
                        // the vector from the first reference origin to the second. Zero counts as
                        // "Above".
                        var distinctDims = dims.GroupBy(dim =>
                        {
                            var target = dim.SecondReference.Origin - dim.FirstReference.Origin;
                            var normDotProduct = dim.Direction.Normalize().DotProduct(target.Normalize());
                            return normDotProduct >= 0 ? "Above" : "Below";
                        });

                        foreach (var elementDims in distinctDims)
                        {
                            // Only the shortest dimension per side survives. Example: values 1.2
                            // and 0.8 on one side and 0.5 on the other keep 0.8 and 0.5, and the
                            // 1.2 dimension is deleted below.
                            var shortestDim = elementDims.OrderBy(d => d.Value).First();

                            if (seenDims.Add(shortestDim))
                                groupedDims.Add(shortestDim);
                        }
                    }
                }

                //Clean-up unecessary dimensions in the document
                foreach (var dim in settingGroup)
                    if (!seenDims.Contains(dim))
                        _document.Delete(dim.Dimension.Id);

                groupedDimensionslst.AddRange(groupedDims);
            }

            //Adds openings back in
            var openningDims = allDimensions.Where(d => d.FirstReference.Element.Id == d.SecondReference.Element.Id);
            groupedDimensionslst.AddRange(openningDims);

            return groupedDimensionslst;
        }

        /// <summary>
        /// Maps each referenced element id to every ordered pair made of one of a dimension's
        /// references and each other reference of that same dimension. Elements of the wall, grid
        /// and level categories are never keys, though their references can still be the second
        /// item of a pair.
        /// </summary>
        private IReadOnlyDictionary<ElementId, List<Tuple<Reference, Reference>>> BuildCurrentDimensionsReferenceLookup(IEnumerable<Dimension> currentDimensions)
        {
            var result = new System.Collections.Generic.Dictionary<ElementId, List<Tuple<Reference, Reference>>>();

            foreach (var dimension in currentDimensions)
            {
                foreach (Reference reference in dimension.References)
                {
                    var element = _document.GetElement(reference);
                    // References whose element cannot be resolved in the document are left out of
                    // the lookup.
                    if (element == null) continue;

                    var builtinCategory = element.Category.ToBuiltInCategory();
                    if (builtinCategory == BuiltInCategory.OST_Walls || builtinCategory == BuiltInCategory.OST_Grids || builtinCategory == BuiltInCategory.OST_Levels) continue;

                    if (!result.TryGetValue(reference.ElementId, out var references))
                    {
                        references = new List<Tuple<Reference, Reference>>();
                        result[reference.ElementId] = references;
                    }

                    foreach (Reference otherReference in dimension.References)
                    {
                        // A reference is never paired with itself, so a dimension with n
                        // references adds n - 1 pairs under each key it produces.
                        if (reference.EqualTo(otherReference)) continue;
                        references.Add(Tuple.Create(reference, otherReference));
                    }
                }
            }

            return result;
        }
    }
}
