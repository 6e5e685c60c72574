/*
 * Turns runs of connected elements in a view into dimension models. It creates real Revit
 * dimensions, reads their measured data and then deletes them. BuildDimensions opens one
 * transaction and asks the adjacency graphs which elements each run node should be dimensioned to.
 * It turns matching setting rules into requests, drops requests already covered by dimensions in
 * the view, and creates the rest; FilterDimensionsByDirection then deletes the redundant ones.
 * CreateDimenionGroups merges the survivors into groups per run and setting, and
 * RemoveDimensionsInGroups deletes the remaining dimensions in a second transaction, so callers
 * get only the captured values, geometry and references.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Managers;
using RalviNix.SmartAnnotation.Managers.BoundingBoxCalculate;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Models.Graph;
using RalviNix.SmartAnnotation.Models.ElementReference;
using RalviNix.SmartAnnotation.Repositories;
using RalviNix.SmartAnnotation.Views;
using Serilog;
using DimensionModel = RalviNix.SmartAnnotation.Models.DimensionModel;
using System.Diagnostics;

namespace RalviNix.SmartAnnotation.Services
{
    /// <summary>
    /// Holds one document and view for its whole life, so every call works in that view. The type
    /// settings cache fills up across calls and is never cleared.
    /// </summary>
    internal class DimensioningService : IDimensioningService
    {
        /// <summary>
        /// Per-type values read once from a dimension type's parameters; see
        /// GetDimensionTypeSettings.
        /// </summary>
        private readonly record struct DimensionTypeSettings(DimensionReadConvention ReadConvention, DimLeaderDisplayCondition LeaderDisplayCondition);
        /// <summary>
        /// Keyed by dimension type id, so dimensions sharing a type read the parameters only on the
        /// first lookup.
        /// </summary>
        private readonly Dictionary<ElementId, DimensionTypeSettings> _dimensionTypeSettings = new Dictionary<ElementId, DimensionTypeSettings>();

        private readonly Document _document;
        private readonly ElementReferencesService _referencesService;
        private readonly DimensionBuilder _dimensionBuilder;
        private readonly ILogger _logger;
        private readonly IActionProgressHandler _actionProgressHandler;
        private readonly View _view;
        private const int DimensionGroupsValuePrecision = 2;
        public DimensioningService(Document document, View view, ILogger logger, IActionProgressHandler actionProgressHandler = null)
        {
            this._document = document;
            this._view = view;
            this._logger = logger;
            this._actionProgressHandler = actionProgressHandler;
            // The references service and the builder are both bound to the same view as this
            // service.
            this._referencesService = new ElementReferencesService(document, this._view);
            _dimensionBuilder = new DimensionBuilder(this._document, this._view, this._logger);
        }
        /// <summary>
        /// Builds runs from the selection with GraphRunBuilder, then hands them to the run-based
        /// overload.
        /// </summary>
        public DimensioningResult CreateDimensions(IList<LinkElementId> selectedElements, SettingTemplateModel settingTemplate)
        {
            var runBuilder = new GraphRunBuilder(this._document, this._view);
            var runs = runBuilder.BuildDimensionGraphRun(selectedElements);

            return CreateDimensions(runs, settingTemplate);
        }

        /// <summary>
        /// With no progress handler this does nothing; the step count is the number of runs, and
        /// BuildDimensions adds one step as each run starts.
        /// </summary>
        private void SetActionProgressHandler(int totalSteps)
        {
            if (this._actionProgressHandler != null)
            {
                this._actionProgressHandler.ActionTitle = "Creating dimesions";
                this._actionProgressHandler.TotalStepCount = totalSteps;
            }

        }

        public DimensioningResult CreateDimensions(IList<GraphRun<IGraphNode>> graphPaths, SettingTemplateModel settingTemplate)
        {
            // A template without dimension settings returns the empty result before any
            // transaction is opened, so the document is left untouched.
            if (!settingTemplate.ContainsDimensionSettings)
                return DimensioningResult.Empty;

            var groupedDimensions = new DimensioningResult();

            var dimensions = BuildDimensions(graphPaths, settingTemplate);

            var dimensionGroups = CreateDimenionGroups(dimensions);

            // After this step the models keep their values and geometry, but their Dimension
            // property is null and the elements are gone from the document.
            dimensionGroups = RemoveDimensionsInGroups(dimensionGroups);

            groupedDimensions.DimensionGroups.AddRange(dimensionGroups);
            return groupedDimensions;
        }

        /// <summary>
        /// Returns models whose dimensions still exist in the document. The redundant ones found by
        /// FilterDimensionsByDirection are deleted inside the same transaction.
        /// </summary>
        internal List<DimensionModel> BuildDimensions(IList<GraphRun<IGraphNode>> graphPaths, SettingTemplateModel settingTemplate)
        {
            var boundingBoxManager = new DimensionBoundingBoxCalculator(_view, this._logger);
            // Existing dimensions are read before the transaction, so the duplicate check compares
            // only against dimensions that were already in the view.
            var currentDimensions = GetCurrentDimensions(this._view);
            var currentDimensionReferenceLookup = BuildCurrentDimensionsReferenceLookup(currentDimensions);

            this.SetActionProgressHandler(graphPaths.Count);

            // The adjacency graphs are built only from run heads; run nodes other than the head
            // are looked up in them later by element.
            var graphRunElements = graphPaths.Select(r => r.Head.Element).ToList();

            IList<DimensioningAdjacencyGraph> adjacencyGraphs = new DimensioningAdjacencyGraphBuilder(_view, settingTemplate).Build(graphRunElements);

            var dimensions = new List<DimensionModel>();
            var createdDimensions = new List<ElementId>();

            // All runs share one transaction. If cancellation throws, the exception leaves the
            // using block with the transaction uncommitted, and disposing it rolls back every
            // dimension created so far.
            using (Transaction transaction = new Transaction(this._document))
            {
                transaction.Start("Creating dimesions");

                foreach (var graphPath in graphPaths)
                {
                    this._actionProgressHandler?.CancellationToken.Token.ThrowIfCancellationRequested();
                    this._actionProgressHandler?.IncrementProgress(1);

                    var temp = CreateRunDimensions(boundingBoxManager, graphPath, settingTemplate, currentDimensionReferenceLookup, adjacencyGraphs);

                    dimensions.AddRange(temp);
                }

                transaction.Commit();
            }

            return dimensions;
        }

        /// <summary>
        /// The key pairs the run index with the setting model, so dimensions from the same run
        /// under different settings are never grouped together.
        /// </summary>
        internal List<DimensionGroup> CreateDimenionGroups(List<DimensionModel> createdDimensions)
        {
            var runDimensionGroup = new List<DimensionGroup>();

            var dimensionSettingRunGrouping = createdDimensions.GroupBy(d => (d.RunIndex, d.DimensionSettingModel));

            foreach (var dimensionSettingRunGroup in dimensionSettingRunGrouping)
            {
                var groups = GroupDimensionsInRun(dimensionSettingRunGroup);
                runDimensionGroup.AddRange(groups);
            }
            return runDimensionGroup;
        }

        /// <summary>
        /// Calls to this method are compiled only when DEBUG is defined.
        /// </summary>
        [Conditional("DEBUG")]
        private void DebugRuns(IList<GraphRun<IGraphNode>> runs)
        {
            foreach (var r in runs.OrderByDescending(r => r.Nodes.Count))
            {
                var e = r.Nodes.Select(n => n.ElementId.HostElementId.ToString());
            }
        }

        /// <summary>
        /// The collector is scoped to the view id, so only dimensions owned by that view are
        /// returned.
        /// </summary>
        private IList<Dimension> GetCurrentDimensions(View activeView)
        {
            FilteredElementCollector collector = new FilteredElementCollector(this._document, activeView.Id);
            ICollection<Element> collection = collector.OfClass(typeof(Dimension)).Cast<Element>().ToList();

            var d = collection.Cast<Dimension>().ToList();

            return d;
        }

        /// <summary>
        /// Read convention and leader condition are cached per dimension type id for the lifetime
        /// of this service. A missing read convention parameter becomes -1, which never equals
        /// Horizontal, so the text then follows the dimension line orientation.
        /// </summary>
        private DimensionTypeSettings GetDimensionTypeSettings(Dimension dimension)
        {
            var typeElementId = dimension.GetTypeId();

            // Cache hit: later dimensions of the same type skip the parameter reads.
            if (_dimensionTypeSettings.TryGetValue(typeElementId, out var cachedResult))
                return cachedResult;

            var dimensionType = dimension.DimensionType;

            // If the leader condition parameter is missing, UnderPointDivergenceThreshold is used
            // as the default.
            var result = new DimensionTypeSettings(
                ReadConvention: (DimensionReadConvention)(dimensionType.get_Parameter(BuiltInParameter.DIM_STYLE_READ_CONVENTION)?.AsInteger() ?? -1),
                LeaderDisplayCondition: (DimLeaderDisplayCondition)(dimensionType.get_Parameter(BuiltInParameter.DIM_LEADER_CONDITION)?.AsInteger() ?? (int)DimLeaderDisplayCondition.UnderPointDivergenceThreshold)
            );

            _dimensionTypeSettings[typeElementId] = result;
            return result;
        }

        /// <summary>
        /// Runs in its own transaction after BuildDimensions has committed, so the created
        /// dimensions served only to measure values and bounding boxes.
        /// </summary>
        private List<DimensionGroup> RemoveDimensionsInGroups(List<DimensionGroup> dimensionGroups)
        {
            using (Transaction transaction = new Transaction(this._document))
            {
                transaction.Start("Removing dimesions");

                foreach (var group in dimensionGroups)
                {
                    foreach (DimensionModel dimension in group.Dimensions)
                    {
                        // Models whose dimension id is InvalidElementId are skipped and keep their
                        // Dimension reference.
                        if (dimension.Dimension.Id.Equals(ElementId.InvalidElementId))
                            continue;

                        this._document.Delete(dimension.Dimension.Id);
                        dimension.Dimension = null;
                    }
                }
                transaction.Commit();
            }

            return dimensionGroups;

        }

        /// <summary>
        /// Walks the source elements of one run and setting in the order GroupBy first meets them.
        /// It chains each single-direction group onto the previous group when they look alike; a
        /// source with several directions breaks the chain.
        /// </summary>
        private IList<DimensionGroup> GroupDimensionsInRun(IEnumerable<DimensionModel> dimensions)
        {
            var sourceReferencesGroups = dimensions.GroupBy(d => d.FirstReference.Element.Id);
            var runDimensionGroup = new List<DimensionGroup>();

            DimensionGroup previousGroup = null;

            foreach (var sourceGroup in sourceReferencesGroups)
            {
                if (!sourceGroup.Any())
                    continue;

                var directionGroups = GroupDimensionsByDirection(sourceGroup).ToList();

                // A source that splits into more than one direction contributes independent groups
                // and resets the chain, so the next source starts a fresh group.
                if (directionGroups.Count() > 1)
                {
                    runDimensionGroup.AddRange(directionGroups);
                    previousGroup = null;
                }
                else
                {
                    var currentGroup = directionGroups.First();
                    var keepIntegrity = true;

                    // Values are split by source element within the previous group. Once groups
                    // have been merged, each earlier source must share a value with the newcomer.
                    var previousValues = previousGroup?.Dimensions.GroupBy(d => d.FirstReference.Element.Id).Select(d => d.Select(a => a.Value));

                    var valuesInNewGroup = currentGroup.Dimensions.Select(t => t.Value);

                    // Exact double equality is used here, which is why values are rounded to two
                    // decimals when models are created. Example: previous values {1.5, 2.0} and
                    // new values {2.0} intersect, so this condition holds. With no previous group
                    // it is false, so the first group always starts a new entry.
                    keepIntegrity &= previousValues != null && previousValues.All(v => v.Intersect(valuesInNewGroup).Any());
                    // Orientation and target reference sets must also match before merging.
                    // Comparing against a null previous orientation makes the check fail.
                    keepIntegrity &= currentGroup.Orientation.Equals(previousGroup?.Orientation);
                    keepIntegrity &= currentGroup.TargetReferences.SequenceEqual(previousGroup?.TargetReferences ?? new HashSet<string>());

                    if (!keepIntegrity)
                    {
                        previousGroup = currentGroup;
                        runDimensionGroup.Add(currentGroup);
                    }
                    else
                    {
                        // Merging appends into the previous group, which stays the chain anchor
                        // for the next source.
                        previousGroup.Dimensions.AddRange(currentGroup.Dimensions);
                    }
                }
            }

            // Groups that ended up without dimensions are dropped before returning.
            var groups = runDimensionGroup.Where(g => g.Dimensions.Any()).ToList();
            return groups;
        }

        /// <summary>
        /// Lazy iterator. Dimensions whose two references sit on the same element (openings) each
        /// get a group of their own, yielded first. The rest are grouped by direction within 0.001.
        /// </summary>
        private IEnumerable<DimensionGroup> GroupDimensionsByDirection(IEnumerable<DimensionModel> dimensions)
        {
            var oppenningDimensions = dimensions.Where(d => d.FirstReference.Element.Id == d.SecondReference.Element.Id);

            if (oppenningDimensions.Any())
            {
                foreach (var dimension in oppenningDimensions)
                {
                    yield return new DimensionGroup { Dimensions = new List<DimensionModel> { dimension } };
                }
            }

            var normalDimensions = dimensions.Where(d => d.FirstReference.Element.Id != d.SecondReference.Element.Id);

            var groups = normalDimensions.GroupBy(d => d.Direction, new XYZEqualityComparer(0.001));

            foreach (var group in groups)
            {
                yield return new DimensionGroup { Dimensions = group.ToList() };
            }
        }

        /// <summary>
        /// Collects dimension requests for every node of one run and every matching setting. It
        /// removes requests that existing view dimensions already cover, creates the rest through
        /// DimensionBuilder and checks each result. It then records a model per kept dimension and
        /// filters them.
        /// </summary>
        private IList<DimensionModel> CreateRunDimensions(DimensionBoundingBoxCalculator boundingBoxManager, GraphRun<IGraphNode> run, SettingTemplateModel settingTemplate, IReadOnlyDictionary<ElementId, List<Tuple<Reference, Reference>>> currentDimensionReferenceLookup, IList<DimensioningAdjacencyGraph> adjacencyGraphs)
        {
            var dimensionRequests = new List<DimensionRequest>();
            var dimensions = new List<DimensionModel>();

            // The total length of all nodes is compared with each setting's minimum run length.
            // The filter is skipped for chain templates.
            var runLength = run.Nodes.Sum(n => n.Length);

            foreach (var graphNode in run.Nodes)
            {
                var element = graphNode.Element;
                var elementBuiltInCategory = element.Category.ToBuiltInCategory();
                var elementTypeId = element.GetTypeId().GetIDValue();

                // A null SelectedElementTypes list lets every type of the source category match.
                var settings = settingTemplate.DimensionSettings
                    .Where(t => t.SourceElementCategory == elementBuiltInCategory)
                    .Where(t => t.SelectedElementTypes?.Contains(elementTypeId) ?? true)
                    .Where(t => settingTemplate.IsChainDimension || runLength.IsGreaterOrAlmostEqual(t.MinRunLengthFilter, 0.001))
                    .ToList();

                if (!settings.Any())
                    continue;

                var isMechanicalCurve = ElementTypeRepository.MechanicalElementsLookup[element.Category.ToBuiltInCategory()].IsCurveElement;

                foreach (var dimensionSetting in settings)
                {
                    // In chain mode every node looks up its own neighbours. Otherwise all nodes of
                    // the run use the neighbours of the run head.
                    var lookupNode = settingTemplate.IsChainDimension ? graphNode : run.Head;

                    var targetElements = adjacencyGraphs
                        .Where(g => g.SettingId == dimensionSetting.Id)
                        .SelectMany(t => t.FindAdjacentElements(lookupNode.Element))
                        .Select(e => new { e.Target.Reference.Element, e.Direction, ChainPathId = e.PathId, IsChain = e.Target.Reference.Element.Category.Id == element.Category.Id, e.Target.LinkElementId })
                        .ToList();

                    if (!targetElements.Any()) continue;

                    var validTargetElements = targetElements.Where(e => e.Element.Category.ToBuiltInCategory() == dimensionSetting.TargetElementCategory || e.IsChain).ToList();

                    if (!validTargetElements.Any())
                        continue;

                    var sourceReferencePlacement = dimensionSetting.SourceReference.ToReferenceType();

                    // A null link instance id is passed for the source, while target references
                    // below pass the target's link instance id.
                    var sourceReferences = _referencesService.GetReferences(
                        element,
                        sourceReferencePlacement, null).ToList();

                    if (!sourceReferences.Any())
                    {
                        _logger.Warning($"No {sourceReferencePlacement} references found while trying to dimension a {element.Category.Name} with id {element.Id}");
                        continue;
                    }


                    // Opening faces are paired by identical direction within 1E-9, and only pairs
                    // of exactly two faces become a request. These references still fall through
                    // to the general loop below as ordinary sources.
                    if (dimensionSetting.SourceReference == DimensionPlacement.Opening)
                    {
                        var openingDimensions = sourceReferences.GroupBy(x => (x as FaceReference).Direction, new XYZEqualityComparer(1E-9)).ToList();
                        foreach (var openingDimension in openingDimensions)
                        {
                            if (openingDimension.Count() != 2)
                                continue;
                            var facingDirection = openingDimension.Key;

                            // The cross product with the view direction gives a vector in the view
                            // plane, perpendicular to the shared face direction. The opening is
                            // measured along that vector.
                            var dimensionDirection = openingDimension.Key.CrossProduct(this._view.ViewDirection);

                            var openSourceRequest = new ReferenceRequest(openingDimension.First(), dimensionSetting.SourceReference);
                            var openTargetReferenceRequest = new ReferenceRequest(openingDimension.Last(), dimensionSetting.SourceReference);

                            // The chain id comes from the first target whose direction is parallel
                            // or antiparallel to the measuring direction, or 0 when none is.
                            var dimensionPlacesChainId = targetElements.FirstOrDefault(e => Math.Abs(e.Direction.DotProduct(dimensionDirection)).IsAlmostEqual(1, 0.001))?.ChainPathId ?? 0;

                            var request = new DimensionRequest(openSourceRequest, openTargetReferenceRequest, dimensionSetting.DimensionStyle.Id, dimensionDirection, dimensionPlacesChainId, dimensionSetting);

                            dimensionRequests.Add(request);
                        }
                    }

                    foreach (var sourceReference in sourceReferences)
                    {
                        // Chain targets are asked for the same reference kind as the source, so
                        // like faces get dimensioned to like faces. Other targets use the
                        // setting's target reference. Each target also records which side of the
                        // source it lies on.
                        var targetReferences = validTargetElements.SelectMany(e =>
                            e.IsChain ?
                            _referencesService.GetReferences(e.Element, sourceReferencePlacement, e.LinkElementId.LinkInstanceId) :
                            _referencesService.GetReferences(e.Element, dimensionSetting.TargetReference.ToReferenceType(), e.LinkElementId.LinkInstanceId),
                            (e, r) => new { Reference = r, e.Direction, e.IsChain, e.ChainPathId, ReferenceLocation = sourceReference.CalculateTargetLocation(r, this._view) }
                        ).ToList();

                        var hasChainDimensions = targetReferences.Any(t => t.ChainPathId > 0);

                        if (sourceReference is FaceReference facer)
                        {
                            // An Upper placement ignores lower faces and a Lower placement ignores
                            // upper faces.
                            if (dimensionSetting.TargetReference == DimensionPlacement.Upper && facer.FaceType == FaceType.Below)
                                continue;

                            if (dimensionSetting.TargetReference == DimensionPlacement.Lower && facer.FaceType == FaceType.Above)
                                continue;

                            // If it has chain dimensions and its a mechanical curve element, then check the face location and look for the target reference that equals the reference.
                            if (hasChainDimensions && isMechanicalCurve)
                            {
                                // For chained curve elements, the face is kept only when it lies
                                // on the same side as the chain's reference line. The graph is the
                                // first one parallel to the face direction, whatever its setting.
                                var chinGraph = adjacencyGraphs.FirstOrDefault(g => Math.Abs(g.Direction.DotProduct(facer.Direction)).IsAlmostEqual(1, 0.001));

                                var availableReference = chinGraph?.FindChainReferenceLine(element);

                                var referenceLocation = facer.CalculateTargetLocation(availableReference, this._view);

                                var face = referenceLocation == ReferenceLocation.Above ? FaceType.Above : FaceType.Below;

                                if (facer.FaceType != face)
                                {
                                    continue;
                                }
                            }
                        }

                        // The side filter applies unless the source is a face on a chained
                        // mechanical curve element, which was already filtered against the chain
                        // line above.
                        if (!(hasChainDimensions && sourceReference is FaceReference) || !isMechanicalCurve)
                        {
                            var targetRefLocation = CalculateTargetLocation(sourceReference, dimensionSetting.TargetReference);
                            targetReferences = targetReferences.Where(r => targetRefLocation.HasFlag(r.ReferenceLocation)).ToList();
                        }

                        // If target reference its a face type, but it's not a mechanical based dimension, check the face information.
                        foreach (var targetReference in targetReferences)
                        {

                            // Between two faces, ordinary elements need opposite face types (one
                            // above, one below), while mechanical curve elements need the same
                            // face type.
                            if (sourceReference is FaceReference sourceFace && targetReference.Reference is FaceReference targetFace)
                            {
                                if (!isMechanicalCurve && sourceFace.FaceType == targetFace.FaceType)
                                    continue;

                                if (isMechanicalCurve && sourceFace.FaceType != targetFace.FaceType)
                                    continue;
                            }

                            var valueSourceRequest = new ReferenceRequest(sourceReference, dimensionSetting.SourceReference);
                            var valueTargetRequest = new ReferenceRequest(targetReference.Reference, dimensionSetting.TargetReference);

                            var dimensionRequest = new DimensionRequest(
                                valueSourceRequest,
                                valueTargetRequest,
                                dimensionSetting.DimensionStyle.Id,
                                targetReference.Direction,
                                targetReference.ChainPathId,
                                dimensionSetting);

                            dimensionRequests.Add(dimensionRequest);
                        }
                    }

                }

            }

            // Lazy query, evaluated again inside the loop below. A request counts as consumed when
            // an existing dimension has the same source and target pair, compared with the request
            // reference's Equals.
            var consumedDimenionsRequets = dimensionRequests
                .Where((r) => currentDimensionReferenceLookup.ContainsKey(r.Source.Reference.Element.Id))
                .Where((r) => currentDimensionReferenceLookup[r.Source.Reference.Element.Id].Any(reference => r.Source.Reference.Equals(reference.Item1) && r.Target.Reference.Equals(reference.Item2)));

            var pendingToDimension = new List<DimensionRequest>();

            foreach (var request in dimensionRequests)
            {
                // Matching is by placement pair, so one consumed request suppresses every request
                // in this run with the same source and target placement, not only the duplicated
                // one.
                if (!consumedDimenionsRequets.Any(r => r.Source.Placement == request.Source.Placement && r.Target.Placement == request.Target.Placement))
                    pendingToDimension.Add(request);
            }

            foreach (var request in pendingToDimension)
            {
                var valueSourceReference = request.Source.Reference;
                var valueTargetReference = request.Target.Reference;


                try
                {
                    // Every created dimension must stay visible in the view and, when a direction
                    // was requested, lie along it. Otherwise it is deleted right away.
                    var dimension = this._dimensionBuilder.CreateDimension(valueSourceReference, valueTargetReference, request.DimensionStyleId, request.Direction);

                    if (dimension == null)
                        continue;

                    var boundingBox = dimension.get_BoundingBox(this._view);

                    if (boundingBox == null)
                    {
                        this._document.Delete(dimension.Id);
                        continue;
                    }

                    if (request.Direction is not null && dimension.Curve is Line line)
                    {
                        // Parallel or antiparallel within 0.001 is accepted. Example: requested
                        // (1,0,0) and created (-1,0,0) give |dot| = 1 and are kept.
                        if (!Math.Abs(line.Direction.DotProduct(request.Direction)).IsAlmostEqual(1, 0.001))
                        {
                            this._document.Delete(dimension.Id);
                            continue;
                        }
                    }

                    var (fmtType, leaderDisplayCondition) = GetDimensionTypeSettings(dimension);

                    var x = new DimensionModel
                    {
                        RunIndex = run.Index,
                        Orientation = dimension.Curve.GetOrientation(this._view),
                        Direction = (dimension.Curve as Line)?.Direction ?? XYZ.Zero,
                        Dimension = dimension,
                        Origin = dimension.Origin,
                        TextOrientation = fmtType == DimensionReadConvention.Horizontal
                                            ? ElementOrientation.Horizontal : dimension.Curve.GetOrientation(this._view),
                        Value = Math.Round(dimension.Value.GetValueOrDefault(), 2),
                        BoundingBox = boundingBoxManager.Calculate(dimension),
                        TextPosition = dimension.TextPosition,
                        DimensionStyleId = dimension.DimensionType.Id,
                        FirstReference = valueSourceReference,
                        SecondReference = valueTargetReference,
                        ChainPathId = request.ChainPathId,
                        DimensionSettingModel = request.Setting,
                        LeaderDisplayCondition = leaderDisplayCondition,
                    };

                    dimensions.Add(x);
                }
                catch (Exception e)
                {
                    // A failing request is logged and skipped, so the remaining requests still
                    // run.
                    this._logger.Warning("Error while creating dimensions." + e.Message);
                }
            }

            dimensions = FilterDimensionsByDirection(dimensions);

            return dimensions;
        }

        /// <summary>
        /// Keeps at most the shortest dimension per side, for the two shortest directions, of each
        /// source element under each setting. Other non-opening dimensions of that setting are
        /// deleted. Opening dimensions pass through unchanged and are appended last.
        /// </summary>
        public List<DimensionModel> FilterDimensionsByDirection(List<DimensionModel> allDimensions)
        {
            var filtered = new List<DimensionModel>();

            var collinearDimensions = allDimensions.Where(d => d.FirstReference.Element.Id != d.SecondReference.Element.Id);

            var dimensionsGroups = collinearDimensions.GroupBy(d => d.DimensionSettingModel);

            foreach (var sourceDimensionsGroups in dimensionsGroups)
            {
                var targetSetting = sourceDimensionsGroups.Key;

                // Non-opening models with a null setting are left out of the result and are not
                // deleted here.
                if (targetSetting is null)
                    continue;

                var runIndexDimensions = new List<DimensionModel>();
                var addedReferences = new HashSet<DimensionModel>();

                foreach (var runIndexDimensionsGroup in sourceDimensionsGroups.GroupBy(d => d.FirstReference.Element.Id))
                {
                    // Direction groups are ranked by their smallest value and only the first two
                    // are kept, so these are the shortest groups.
                    var longestValues = runIndexDimensionsGroup
                        .GroupBy(d => d.Direction, new XYZEqualityComparer(1E-9))
                        .OrderBy(g => g.Min(x => x.Value))
                        .Take(2)
                        .ToList();
                    
                    foreach (var item in longestValues)
                    {
                        var candidates = item
                            .GroupBy((dim) =>
                            {
                                // The side is the sign of the dot product between the direction
                                // and the vector from the first to the second reference origin. A
                                // zero dot counts as Positive.
                                var vectorBetweenReferences = dim.SecondReference.Origin - dim.FirstReference.Origin;
                                var dot = dim.Direction.Normalize().DotProduct(vectorBetweenReferences.Normalize());

                                return dot >= 0
                                    ? "Positive"
                                    : "Negative";
                            });


                        foreach (var grouped in candidates)
                        {
                            // Example: along one direction, values 3.0 and 5.0 on the positive
                            // side and 2.0 on the negative side keep 3.0 and 2.0. The 5.0
                            // dimension is deleted below.
                            var resultingDimension = grouped.OrderBy(d => d.Value).First();

                            if (addedReferences.Add(resultingDimension))
                                runIndexDimensions.Add(resultingDimension);
                        }

                    }

                }

                foreach (var dimension in sourceDimensionsGroups)
                {
                    // This runs inside BuildDimensions' transaction, so these deletions commit or
                    // roll back with the creations.
                    if (!addedReferences.Contains(dimension))
                        this._document.Delete(dimension.Dimension.Id);
                }

                filtered.AddRange(runIndexDimensions);
            }

            var oppenningDimensions = allDimensions.Where(d => d.FirstReference.Element.Id == d.SecondReference.Element.Id);

            filtered.AddRange(oppenningDimensions);

            return filtered;
        }

        /// <summary>
        /// Returns the set of allowed target sides as flags. A face source allows only its own
        /// side, whatever the placement. Other sources follow Upper or Lower, and any other
        /// placement allows both sides.
        /// </summary>
        ReferenceLocation CalculateTargetLocation(IReference sourceReference, DimensionPlacement dimensionPlacement)
        {
            if (sourceReference is FaceReference facer)
                return facer.FaceType == FaceType.Above ? ReferenceLocation.Above : ReferenceLocation.Below;

            if (dimensionPlacement == DimensionPlacement.Upper) return ReferenceLocation.Above;

            if (dimensionPlacement == DimensionPlacement.Lower) return ReferenceLocation.Below;

            return ReferenceLocation.Below | ReferenceLocation.Above;
        }

        /// <summary>
        /// Maps each referenced element id to every ordered pair (reference, other reference) of
        /// the same existing dimension. Example: a dimension on A, B and C gives A the pairs (A,B)
        /// and (A,C).
        /// </summary>
        private IReadOnlyDictionary<ElementId, List<Tuple<Reference, Reference>>> BuildCurrentDimensionsReferenceLookup(IEnumerable<Dimension> currentDimensions)
        {
            var lookup = new Dictionary<ElementId, List<Tuple<Reference, Reference>>>();

            foreach (var dimension in currentDimensions)
            {
                foreach (Reference reference in dimension.References)
                {
                    var element = this._document.GetElement(reference);

                    if (element == null)
                        continue;

                    var category = element.Category.ToBuiltInCategory();

                    // Wall, grid and level references never become keys, so existing dimensions
                    // measured from them never block a new request. They can still appear as the
                    // second item of another key's pair.
                    if (category == BuiltInCategory.OST_Walls ||
                        category == BuiltInCategory.OST_Grids ||
                        category == BuiltInCategory.OST_Levels)
                    {
                        continue;
                    }

                    if (!lookup.TryGetValue(reference.ElementId, out var targets))
                    {
                        targets = new List<Tuple<Reference, Reference>>();
                        lookup[reference.ElementId] = targets;
                    }

                    foreach (Reference otherReference in dimension.References)
                    {
                        // EqualTo skips pairing a reference with itself.
                        if (reference.EqualTo(otherReference)) continue;

                        targets.Add(Tuple.Create(reference, otherReference));
                    }
                }
            }

            return lookup;
        }
    }
}
