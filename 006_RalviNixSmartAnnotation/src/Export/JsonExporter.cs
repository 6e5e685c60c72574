/*
 * Serializes the active Revit view, the selected elements and tags, linked-model obstacles and
 * dimension chains into a JsonModel for a tag and dimension arrangement request. The public
 * ExportElementsMetadataAsJson stores per-call state (job action, arrangement mode, old
 * annotations, the visible-elements filter). It then builds the view header and appends model
 * elements, tags, linked elements, link annotations, dimension groups and tag settings, in that
 * order. All geometry is flattened into view-aligned 2D boxes by Calculate2dBoundingBox, and the
 * exporter raises progress events as it goes. The same instance keeps that state between calls, so
 * one export should finish before the next starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using RalviNix.SmartAnnotation.Managers.BoundingBoxCalculate;
using RalviNix.SmartAnnotation.Managers.PreferredLocationCalculators;
using RalviNix.SmartAnnotation.Helpers;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Managers;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Models.ElementReference;
using RalviNix.SmartAnnotation.Models.Graph;
using RalviNix.SmartAnnotation.Models.SettingTemplate;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities.Utility;
using RalviNix.SmartAnnotation.Properties;
using RalviNix.SmartAnnotation.RevitJsonModels;
using Serilog;
using Document = Autodesk.Revit.DB.Document;
using View = Autodesk.Revit.DB.View;
using View3D = Autodesk.Revit.DB.View3D;
using ViewType = Autodesk.Revit.DB.ViewType;
using ElementTypeModel = RalviNix.SmartAnnotation.RevitJsonModels.ElementTypeModel;
using DimensionModel = RalviNix.SmartAnnotation.RevitJsonModels.DimensionModel;
using TagSettingModel = RalviNix.SmartAnnotation.RevitJsonModels.TagSettingModel;
using RalviNix.SmartAnnotation.Repositories;
using RalviNix.SmartAnnotation.Services;

namespace RalviNix.SmartAnnotation.Export
{
    /// <summary>
    /// Reports progress through OnProgressStart, which is raised once per phase with an item count
    /// and a message, and OnProgress, which is raised once per processed item.
    /// </summary>
    internal class JsonExporter : ILongRunningProgress
    {
        private readonly UIDocument _uiDocument;
        private readonly Document _document;
        private readonly View _activeView;
        private readonly ILogger _logger;
        private readonly ITagTypeRepository _tagTypeRepository;
        /// <summary>
        /// The active view's orientation with the translation removed, so that its Inverse rotates
        /// model points into view-aligned axes: X along the view's right, Y along its up, and Z
        /// along its depth.
        /// </summary>
        private readonly Transform _viewTransform;
        /// <summary>
        /// Set by each export call: ids of annotations that existed before the job. Dimensions and
        /// tags listed here are exported pinned and flagged as old.
        /// </summary>
        private HashSet<ElementId> _oldAnnotations;
        private AnnotationJobAction _annotationType;
        private ArrangementMode _arrangementMode;
        private readonly BoundingBoxCalculator _boundingBoxManager;
        private readonly TagBoundingBoxCalculator _tagBoundingBoxCalculator;
        private readonly ISanoConfigurationService _configurationService;
        /// <summary>
        /// Serves both as the smallest half-width or half-height any exported box may have and as
        /// the line width given to dimension and room boundary segments.
        /// </summary>
        private const double BoundingBoxPadding = 0.01;
        /// <summary>
        /// When an element renders more distinct segments than this, only its longest ones are
        /// exported.
        /// </summary>
        private const int MaxLineSegmentPerElementToExport = 500;

        /// <summary>
        /// Assigned by each export call. Line, text, visibility and linked-element queries read
        /// from it, so no extraction method may run before ExportElementsMetadataAsJson has set it.
        /// </summary>
        private IVisibleElementsFilter _visibleElementsFilter;

        private AnnotaionRequestType _annotaionRequestType;
        /// <summary>
        /// Keyed by built-in category. An ILookup returns an empty sequence for a missing key, so a
        /// FirstOrDefault on it yields null instead of throwing.
        /// </summary>
        private readonly ILookup<BuiltInCategory, ElementInfoModel> _mechanicalElementsLookup;
        public event ProgressStart? OnProgressStart;
        public event Progress? OnProgress;

        public JsonExporter(UIDocument uiDocument, View view, ITagTypeRepository tagTypeRepository,
            ILogger logger, ISanoConfigurationService configurationService)
        {
            _logger = logger;
            _uiDocument = uiDocument;
            _document = uiDocument.Document;
            _activeView = view;
            _tagTypeRepository = tagTypeRepository;
            _configurationService = configurationService;
            _boundingBoxManager = new BoundingBoxCalculator(_document, _activeView, _logger);
            _tagBoundingBoxCalculator = new TagBoundingBoxCalculator(_uiDocument, _activeView, _tagTypeRepository,
                logger, configurationService);
            // The view's own bounding box carries the transform from view coordinates to model
            // coordinates.
            _viewTransform = _activeView.get_BoundingBox(_activeView).Transform;
            // Reset the Origin and keep the rotation in view transform 
            _viewTransform = Transform.CreateTranslation(_viewTransform.Origin * -1).Multiply(_viewTransform);
            // The repository collection is rebuilt as a lookup once per exporter, so
            // SetTagSettingLookupKey can query it for every tag without repeated scans.
            _mechanicalElementsLookup = ElementTypeRepository.MechanicalElementsLookup.ToLookup(e => e.Key, e => e.Value);
        }

        /// <summary>
        /// Convenience overload: it builds and initializes a VisibleElementsFilter from the
        /// selection and template, then delegates to the full overload with no graph runs, so every
        /// element gets RunIndex -1.
        /// </summary>
        internal JsonModel ExportElementsMetadataAsJson(IList<LinkElement> selectedElements,
            HashSet<ElementId> oldAnnotations, IList<DimensionGroup>? dimensionGroups,
            SettingTemplateModel settingTemplate, CancellationToken cancellationToken,
            AnnotationJobAction annotationType = AnnotationJobAction.TagAndArrange,
            ArrangementMode arrangementMode = ArrangementMode.OnlyNewTags)
        {
            var visibleElementsFilter =
                new VisibleElementsFilter(_document, _activeView, _logger, _configurationService);

            visibleElementsFilter.Init(selectedElements, settingTemplate,
                cancellationToken, annotationType);

            return ExportElementsMetadataAsJson(selectedElements, oldAnnotations,
                dimensionGroups, settingTemplate, visibleElementsFilter,
                cancellationToken, annotationType, arrangementMode, []);
        }

        /// <summary>
        /// The first five assignments must come before any extraction, because the helpers read
        /// these fields instead of taking parameters. A null oldAnnotations becomes an empty set,
        /// so later Contains checks need no null guard.
        /// </summary>
        public JsonModel ExportElementsMetadataAsJson(IList<LinkElement> selectedElements,
            HashSet<ElementId> oldAnnotations, IList<DimensionGroup>? dimensionGroups,
            SettingTemplateModel settingTemplate, IVisibleElementsFilter visibleElementsFilter,
            CancellationToken cancellationToken,
            AnnotationJobAction annotationType, ArrangementMode arrangementMode,
            IList<GraphRun<IGraphNode>> graphRuns)
        {
            _annotationType = annotationType;
            _arrangementMode = arrangementMode;
            _oldAnnotations = oldAnnotations ?? new HashSet<ElementId>();
            _visibleElementsFilter = visibleElementsFilter;
            _annotaionRequestType = MapToRequestType(annotationType);

            var jsonModel = BuildJsonModel(settingTemplate);

            ExtractModelElements(selectedElements, jsonModel, settingTemplate,
                graphRuns, annotationType, cancellationToken);

            // Runs after the model elements so that linked obstacles and link text are appended
            // behind the selection in jsonModel.Elements.
            ExtractLinkElements(selectedElements, jsonModel, settingTemplate, cancellationToken);

            var dimensionGroupModels = ExtractDimensionsGroupsForeNewDimensions(dimensionGroups, cancellationToken);
            jsonModel.DimensionSets.AddRange(dimensionGroupModels);
            // Dimensions are treated as present only if at least one of them is left unpinned,
            // meaning free to be moved. A set made entirely of pinned or old dimensions reports
            // false.
            jsonModel.ContainsDimensions = dimensionGroupModels.Any(d => d.Dimensions.Any(a => !a.Pinned));

            jsonModel.TagSettings = GetTagSettingsModel(settingTemplate);
            jsonModel.RequestType = _annotaionRequestType.ToString();
            jsonModel.UserAction = MapToUserAction(annotationType);
            return jsonModel;
        }

        /// <summary>
        /// TagAll is sent to the consumer as TagAndArrange. Every other action is sent under its
        /// own enum name.
        /// </summary>
        private static string MapToUserAction(AnnotationJobAction annotationType) =>
            annotationType == AnnotationJobAction.TagAll
                ? AnnotationJobAction.TagAndArrange.ToString()
                : annotationType.ToString();

        /// <summary>
        /// Three tagging actions share the Tagging request type. Any action not listed, including a
        /// future enum value, throws InvalidOperationException and stops the export.
        /// </summary>
        private AnnotaionRequestType MapToRequestType(AnnotationJobAction annotationType)
        {
            return annotationType switch
            {
                AnnotationJobAction.TagAndArrange => AnnotaionRequestType.Tagging,
                AnnotationJobAction.TagAll => AnnotaionRequestType.Tagging,
                AnnotationJobAction.Arrange => AnnotaionRequestType.Tagging,
                AnnotationJobAction.DimensionAndArrange => AnnotaionRequestType.Dimension,
                AnnotationJobAction.DebugeShapes => AnnotaionRequestType.Shapes,
                _ => throw new InvalidOperationException()
            };
        }

        /// <summary>
        /// A null list yields an empty result. Cancellation is checked before each group, so a
        /// cancelled job throws OperationCanceledException partway through.
        /// </summary>
        private List<DimensionGroupModel> ExtractDimensionsGroupsForeNewDimensions(
            IList<DimensionGroup>? dimensionGroups, CancellationToken cancellationToken)
        {
            var allDimensionGroupModels = new List<DimensionGroupModel>();
            if (dimensionGroups == null) return allDimensionGroupModels;

            foreach (var dimensionGroup in dimensionGroups)
            {
                cancellationToken.ThrowIfCancellationRequested();
                var dimensionGroupModel = CreateDimensionGroupModel(dimensionGroup);
                if (dimensionGroupModel != null) allDimensionGroupModels.Add(dimensionGroupModel);
            }

            return allDimensionGroupModels;
        }

        /// <summary>
        /// Dimensions in a group that share the same target reference GUID and the same value are
        /// merged into one DimensionModel. For example, three dimensions measuring 2.5 to target T
        /// produce one model with three source references. Geometry, style and text come from the
        /// first dimension of each subgroup.
        /// </summary>
        private DimensionGroupModel? CreateDimensionGroupModel(DimensionGroup dimensionGroup)
        {
            var dimensionGroupModel = new DimensionGroupModel();
            var sameChainDimensions = dimensionGroup.Dimensions
                .GroupBy(d => new { SecondRef = d.SecondReference.Guid, d.Value });
            foreach (var sameChainDimension in sameChainDimensions)
            {
                var firstDimension = sameChainDimension.First();
                var dimensionModel = new DimensionModel();
                var boundingBox = Calculate2dBoundingBox(firstDimension.BoundingBox);
                var boundingBoxModel = GetBoundingBoxModel(boundingBox);
                // A subgroup whose box fails the 2D validity checks is skipped entirely, not
                // exported without a box.
                if (boundingBoxModel == null) continue;

                ILineReference? lineReference = null;
                if (firstDimension.SecondReference is ILineReference referenceAsLine)
                    lineReference = referenceAsLine;
                // A line target supplies its own direction. A point target has none, so horizontal
                // dimensions borrow the view's up direction and all others borrow its right
                // direction. Point references then use this direction in ToReferencesModel.
                var referenceDirection = lineReference != null
                    ? lineReference.Direction
                    : (firstDimension.Orientation == ElementOrientation.Horizontal
                        ? _activeView.UpDirection
                        : _activeView.RightDirection);
                dimensionModel.TargetReference =
                    ToReferencesModel(firstDimension.SecondReference, referenceDirection);
                // Sources that convert to null, because their reference was null, are dropped. If
                // all of them drop, the dimension is pinned below.
                dimensionModel.SourceReferences = sameChainDimension
                    .Select(d => ToReferencesModel(d.FirstReference, referenceDirection))
                    .Where(d => d != null)
                    .ToList();
                dimensionModel.ElementId = firstDimension.Dimension?.Id.ToString();
                dimensionModel.BoundingBox = boundingBoxModel;

                dimensionModel.Orientation = firstDimension.TextOrientation.ToString();
                dimensionModel.Direction = firstDimension.Direction.ToModel();
                dimensionModel.Origin = firstDimension.Origin.ToModel();
                dimensionModel.TextPosition = firstDimension.TextPosition.ToModel();
                dimensionModel.DimensionStyleId = firstDimension.DimensionStyleId.GetIDValue();
                dimensionModel.Value = firstDimension.Value;
                dimensionModel.LineSegments = firstDimension.LineSegments;
                // The checks below only ever set Pinned to true, so the order among them does not
                // matter. A dimension stays movable only if it has line or point references, none
                // of which is an ElementReference, it is not old, and the request is a Dimension
                // request.
                if (!dimensionModel.SourceReferences.Any() || dimensionModel.TargetReference == null)
                    dimensionModel.Pinned = true;
                if (firstDimension.SecondReference is ElementReference)
                    dimensionModel.Pinned = true;
                if (dimensionGroup.Dimensions.Any(d => d.FirstReference is ElementReference))
                    dimensionModel.Pinned = true;
                if (dimensionGroup.Dimensions.Any(d => _oldAnnotations.Contains(d.Dimension?.Id)))
                {
                    dimensionModel.Pinned = true;
                    dimensionModel.IsOldAnnotation = true;
                }

                if (_annotaionRequestType != AnnotaionRequestType.Dimension)
                    dimensionModel.Pinned = true;

                // Each subgroup overwrites this value, so the group ends up with the ChainPathId
                // of the last subgroup processed.
                dimensionGroupModel.ChainPathId = firstDimension.ChainPathId;
                dimensionGroupModel.Dimensions.Add(dimensionModel);
            }

            return dimensionGroupModel;
        }

        /// <summary>
        /// One progress phase covers the whole selection. The ToList on the lazily produced
        /// elements forces their extraction, and its progress ticks, to finish before the tags are
        /// measured.
        /// </summary>
        private JsonModel ExtractModelElements(IList<LinkElement> selectedElements,
            JsonModel jsonModel, SettingTemplateModel settingTemplate,
            IList<GraphRun<IGraphNode>> graphRuns, AnnotationJobAction annotationType,
            CancellationToken cancellationToken)
        {
            OnProgressStart?.Invoke(selectedElements.Count, Resources.GetElementsPropertiesMessage);

            // Group selectedElements into 3 Lists of Elements and Tags and Others
            var (elements, tagsList, ignoredElements) = Group(selectedElements);

            var elementsJsonModel = ExtractElementsMetadata(elements, graphRuns, cancellationToken).ToList();
            jsonModel.Elements.AddRange(elementsJsonModel);

            var tagsMetadata = ExtractTagsMetadata(tagsList, settingTemplate, annotationType, cancellationToken);
            jsonModel.Elements.AddRange(tagsMetadata);
            // Tags are treated as present only if some exported tag is unpinned. A selection made
            // only of old or unmatched tags reports false.
            jsonModel.ContainsTags = tagsMetadata.Any(t => !t.Pinned);
            return jsonModel;
        }

        /// <summary>
        /// Tag elements become proxies by concrete kind: independent tags, spatial (room or area)
        /// tags, and spot dimensions whose category is spot elevation. Any other element that IsTag
        /// accepts, such as a spot coordinate, falls through to the ordinary element list and is
        /// exported as an obstacle.
        /// </summary>
        private (List<LinkElement> Elements, List<ITagProxy> Tags, List<LinkElement> Ignored) Group(
            IList<LinkElement> selectedElements)
        {
            var elements = new List<LinkElement>();
            var tagsList = new List<ITagProxy>();
            var ignoredElements = new List<LinkElement>();
            foreach (var selectedElement in selectedElements)
            {
                if (selectedElement.Element.IsTag())
                {
                    if (selectedElement.Element is IndependentTag independentTag)
                        tagsList.Add(new IndependentTagProxy(independentTag));
                    else if (selectedElement.Element is SpatialElementTag spatialElementTag)
                        tagsList.Add(new SpatialTagProxy(spatialElementTag));
                    else if (selectedElement.Element is SpotDimension spotDimension &&
                             spotDimension.Category.ToBuiltInCategory() == BuiltInCategory.OST_SpotElevations)
                        tagsList.Add(new SpotTagProxy(spotDimension));
                    else
                        elements.Add(selectedElement);
                }
                else
                {
                    elements.Add(selectedElement);
                }
            }

            return (elements, tagsList, ignoredElements);
        }

        private void ExtractLinkElements(IList<LinkElement> selectedElements, JsonModel jsonModel,
            SettingTemplateModel settingTemplate, CancellationToken cancellationToken)
        {
            // Link processing runs only when the template opts in through AvoidLinkElements.
            // Otherwise neither linked geometry nor link text is exported.
            if (!settingTemplate.AvoidLinkElements) return;
            OnProgressStart?.Invoke(selectedElements.Count, Resources.ProcessLinkElementsMessage);
            // With a Link-type template the linked elements are assumed to be handled elsewhere,
            // so only the link annotations below are added.
            var isLinkSettingTemplate = settingTemplate.Type == SettingTemplateType.Link;
            // If SettingTemplate is not linkmodel we need to extract it
            if (!isLinkSettingTemplate)
                ExtractLinkedElements(cancellationToken, _visibleElementsFilter.GetVisibleLinkedElements(),
                    settingTemplate, jsonModel);

            ExtractLinkModelAnnotations(cancellationToken, _visibleElementsFilter.GetVisibleAnnotationsInLink(),
                jsonModel);
        }

        /// <summary>
        /// Exports one obstacle per visible linked element whose family type is marked Selected in
        /// FamiliesToAvoid. Unselected families are sent by name in MaskFamilyTypes by
        /// BuildJsonModel instead. The box is derived from the render result rather than from the
        /// element itself.
        /// </summary>
        private void ExtractLinkedElements(CancellationToken cancellationToken,
            IList<KeyValuePair<Element, ElementRenderResult>> visibleLinkedElements,
            SettingTemplateModel settingTemplate, JsonModel jsonModel)
        {
            foreach (var visibleLinkedElement in visibleLinkedElements)
            {
                OnProgress?.Invoke();
                cancellationToken.ThrowIfCancellationRequested();
                var linkedElement = visibleLinkedElement.Key;
                var elementFamilyType = linkedElement.GetFamilyType();
                var linkFamilyType =
                    settingTemplate.FamiliesToAvoid.FirstOrDefault(f => elementFamilyType.Equals(f));
                // An element whose family is missing from the list, or listed but not selected, is
                // skipped.
                if (linkFamilyType?.Selected != true) continue;

                var boundingBox = CalculateBoundingBoxFromRenderResult(linkedElement,
                    visibleLinkedElement.Value);
                var boundingBox2d = Calculate2dBoundingBox(boundingBox);
                var boundingBoxModel = GetBoundingBoxModel(boundingBox2d);
                if (boundingBoxModel == null)
                {
                    continue;
                }

                var elementJsonModel = new ElementJsonModel
                {
                    BoundingBoxList = new List<BoundingBoxModel> { boundingBoxModel }
                };
                SetElementInformation(linkedElement,
                    new LinkElementId(linkedElement.Id, ElementId.InvalidElementId), elementJsonModel);
                elementJsonModel.LineSegments = GetLineSegments(linkedElement);
                jsonModel.Elements.Add(elementJsonModel);
            }
        }

        /// <summary>
        /// Each rendered text from a linked model becomes a synthetic, pinned, leaderless tag
        /// entry, so the arranger avoids it but never moves it. The index term in ElementId keeps
        /// each entry's id distinct, and UniqueId is a fresh GUID.
        /// </summary>
        private void ExtractLinkModelAnnotations(CancellationToken cancellationToken,
            IList<RenderedText> annotations, JsonModel jsonModel)
        {
            for (var i = 0; i < annotations.Count; i++)
            {
                OnProgress?.Invoke();
                cancellationToken.ThrowIfCancellationRequested();
                var textModel = annotations[i];
                //  Extract text model
                var boundingBoxModel = GetBoundingBoxModel(Calculate2dBoundingBox(textModel.BoundingBox));
                var elementJsonModel = new ElementJsonModel
                {
                    CategoryName = Header.DontCancelTheOperation,
                    Type = typeof(IndependentTag).ToString(),
                    Linked = true,
                    ParentId = Header.DontCancelEmojis,
                    ElementId = Header.cancelationOprationHasPausedByUser + (i + 1) * -1,
                    TypeId = -1,
                    UniqueId = Guid.NewGuid().ToString(),
                    BoundingBoxList = new List<BoundingBoxModel> { boundingBoxModel },
                    Pinned = true,
                    LocationPoint = new LocationPointModel(textModel.Location.X, textModel.Location.Y,
                        textModel.Location.Z),
                    TagText = textModel.Text,
                    TagSettingLookupKey = Header.TagSettingLookupKeyAsDontCancel,
                    TagOrientation = Header.TagOrientationAsDontCancel,
                    TagHasLeader = false,
                    TagIsArrowhead = false,
                    TagRotateWithComponent = false
                };
                jsonModel.Elements.Add(elementJsonModel);
            }
        }

        /// <summary>
        /// Returns null for a null reference. Line references carry their own direction, origin and
        /// points. Point references take the caller's direction and a single point, and orientation
        /// is derived against the active view in both cases. A reference of any other kind keeps
        /// only its category, type, GUID and element id.
        /// </summary>
        private ReferencesJsonModel? ToReferencesModel(IReference? reference, XYZ direction)
        {
            if (reference is null) return null;
            var json = new ReferencesJsonModel
            {
                Category = reference.Element.Category.ToBuiltInCategory().ToString(),
                Type = reference.Type.ToString(),
                Reference = reference.Guid,
                ElementId = reference.Reference.ToLinkElementId().ToUniqueId()
            };
            if (reference is ILineReference line)
            {
                json.Direction = line.Direction.ToModel();
                json.Origin = line.Origin.ToModel();
                json.Points = line.Points.ToModel();
                json.Orientation = line.Direction.GetOrientation(_activeView).ToString();
            }
            else if (reference is IPointReference point)
            {
                json.Direction = direction.ToModel();
                json.Orientation = direction.GetOrientation(_activeView).ToString();
                json.Origin = point.Origin.ToModel();
                json.Points = new List<XYZModel> { point.Origin.ToModel() };
            }

            return json;
        }

        /// <summary>
        /// Captures view-level settings: annotation and view crop, rounded view axes, scale, view
        /// type, and template options. MaskFamilyTypes lists the full names of families the user
        /// did not select, which are the complement of the families ExtractLinkedElements exports
        /// as obstacles.
        /// </summary>
        private JsonModel BuildJsonModel(SettingTemplateModel settingTemplate) => new JsonModel
        {
            AnnotationCrop = GetAnnotationCropModel(_activeView),
            ViewCrop = GetViewCropModel(_activeView),
            ViewDirections = GetViewDirectionModel(_activeView),
            ViewScale = _activeView.Scale,
            ViewType = _activeView.ViewType.ToString(),
            MaskFamilyTypes = settingTemplate.FamiliesToAvoid
                .Where(f => !f.Selected)
                .Select(f => f.FullName).ToList(),
            InfeasibleLeaderTypes = settingTemplate.InfeasibleLeaderTypes,
            TagAlignmentMode = settingTemplate.TagAlignmentMode.ToString(),
            TagGroupingMode = settingTemplate.TagGroupingMode.ToString(),
            SkipElementsUnderneath = settingTemplate.SkipElementsUnderneath,
            TagLeaderTypeMode = settingTemplate.TagLeaderTypeMode.ToString(),
            MinLeaderShoulderLength = settingTemplate.MinLeaderShoulderLength,
            MinLeaderElbowLength = settingTemplate.MinLeaderElbowLength,
            ChainDimensions = settingTemplate.IsChainDimension,
            ElementTypesToIgnore = new List<ElementTypeModel>(),
        };

        /// <summary>
        /// Boxes for all tags are computed in one batch first, keyed by tag element. Tags from
        /// linked documents, and tags without a computed box, are then skipped, the latter with a
        /// warning.
        /// </summary>
        private IList<ElementJsonModel> ExtractTagsMetadata(List<ITagProxy> tagsList,
            SettingTemplateModel settingTemplate, AnnotationJobAction annotationType,
            CancellationToken cancellationToken)
        {
            var tagsJsonList = new List<ElementJsonModel>();
            if (!tagsList.Any()) return tagsJsonList;
            var tagBoundingBoxDictionary = _tagBoundingBoxCalculator.CalculateBoundingBox(tagsList, annotationType,
                cancellationToken);
            foreach (var tag in tagsList)
            {
                OnProgress?.Invoke();
                cancellationToken.ThrowIfCancellationRequested();
                if (tag.Element.Document.IsLinked) continue;
                if (!tagBoundingBoxDictionary.TryGetValue(tag.Element, out var tagBoundingBox))
                {
                    _logger.Warning(Resources.CantExportBoundingBoxTag + tag.Id + Resources.CheckTagBoundingBoxUsedIn);
                    continue;
                }

                // The order matters here. SetElementInformation writes a location and Pinned from
                // the element, and SetSpecialInformationOfIndependentTag then replaces the
                // location with the tag head. SetTagSettingLookupKey may then pin the tag.
                // SetCustomHelperPointId must come after BoundingBoxList because it reads the box
                // width.
                var model = new ElementJsonModel();
                SetElementInformation(tag.Element, new LinkElementId(tag.Id), model);
                SetSpecialInformationOfIndependentTag(tag, model);
                SetTagLeaderInfo(tag, model);
                SetTagSettingLookupKey(tag, model, settingTemplate);
                model.BoundingBoxList = tagBoundingBox.Select(GetBoundingBoxModel).ToList();
                SetCustomHelperPointId(tag, model, settingTemplate);
                // A tag is kept only if its box list holds a valid box, so tags whose boxes all
                // failed conversion are dropped here.
                if (model.HasValidBoundingBox()) tagsJsonList.Add(model);
            }

            return tagsJsonList;
        }

        /// <summary>
        /// Adds a CustomPreferredLocation only for tag types whose setting names one of the custom
        /// helper points. The name is parsed case-insensitively, and an unknown name leaves the
        /// model unchanged. Nothing is done when the tag has no box, because the width feeds the
        /// flex duct calculation.
        /// </summary>
        private void SetCustomHelperPointId(ITagProxy tag, ElementJsonModel model,
            SettingTemplateModel settingTemplate)
        {
            var tagTypeId = tag.GetTypeId().GetIDValue();
            var tagSetting = settingTemplate.TagSettings.FirstOrDefault(t => t.TagId == tagTypeId);
            if (tagSetting == null) return;

            var elementWidth = model.BoundingBoxList.FirstOrDefault()?.Width;
            if (!elementWidth.HasValue) return;

            var helperPointId = Enum.TryParse(tagSetting.HelperPointId, true,
                out TagHelperPointId helperPointIdEnum);

            if (!helperPointId) return;

            if (helperPointIdEnum == TagHelperPointId.CUSTOM_FLEX_SPIGOT ||
                helperPointIdEnum == TagHelperPointId.CUSTOM_FLEX_TERMINAL)
            {
                var linkElement = _document.GetLinkElement(tag.TaggedElementId);
                var customLocation =
                    new FlexDuctPreferredLocationCalculator(_document).CalculatePreferredLocation(linkElement,
                        elementWidth.Value, helperPointIdEnum);

                model.CustomPreferredLocation = customLocation?.ToModel();
            }

            // For a wire head-out point, the head is placed beyond the wire's free end. The
            // direction runs from the second-closest vertex to the connector, since the closest
            // vertex normally sits at the connector itself. The point is then pushed by a fixed
            // offset multiplied by the view scale, which is about 0.656 at scale 50, plus the
            // tag's box size.
            if (helperPointIdEnum == TagHelperPointId.CUSTOM_WIRE_HEAD_OUT)
            {
                var wire = _document.GetLinkElement(tag.TaggedElementId) as Wire;
                XYZ connectorLocation = null;
                var connectorSet = wire?.ConnectorManager?.UnusedConnectors;
                // Unused connectors are preferred; all connectors are the fallback when there are
                // none. If the wire is null, connectorSet is null and no location is set.
                if (connectorSet is not { Size: > 0 })
                {
                    connectorSet = wire?.ConnectorManager?.Connectors;
                }

                if (connectorSet == null)
                {
                    return;
                }

                // Only the first connector in the set's enumeration order is used.
                foreach (Connector connector in connectorSet)
                {
                    connectorLocation = connector.Origin;
                    break;
                }

                if (connectorLocation == null)
                {
                    return;
                }

                var vertices = new List<XYZ>();
                for (int i = 0; i < wire.NumberOfVertices; i++)
                {
                    vertices.Add(wire.GetVertex(i));
                }

                var preivousPoint = vertices.OrderBy(x => x.DistanceTo(connectorLocation))
                    .ToList()[1];
                var direction = (connectorLocation - preivousPoint).Normalize();
                var offset = 0.0131234 * _activeView.Scale;
                var offsetStartPoint = connectorLocation + offset * direction;
                var boundingboxWidth =
                    model.BoundingBoxList.FirstOrDefault(x => x.Type == BoundingBoxType.Original)?.Width ?? 0;
                var boundingboxHeight =
                    model.BoundingBoxList.FirstOrDefault(x => x.Type == BoundingBoxType.Original)?.Height ??
                    0;

                XYZ headLocation = null;
                // For a direction of (1,0,0) with box width 0.5 and height 0.2, a horizontal tag
                // moves +0.5 in X and a vertical tag moves +0.2. A vertical tag swaps width and
                // height because it is rotated a quarter turn.
                switch (tag.TagOrientation)
                {
                    case TagOrientation.Vertical:
                        headLocation = new XYZ(offsetStartPoint.X + direction.X * boundingboxHeight,
                            offsetStartPoint.Y + direction.Y * boundingboxWidth,
                            offsetStartPoint.Z);
                        break;
                    case TagOrientation.Horizontal:
                    default:
                        headLocation = new XYZ(offsetStartPoint.X + direction.X * boundingboxWidth,
                            offsetStartPoint.Y + direction.Y * boundingboxHeight,
                            offsetStartPoint.Z);
                        break;
                }

                model.CustomPreferredLocation = headLocation.ToModel();
            }
        }

        /// <summary>
        /// A lazy iterator: progress and cancellation fire per element only while the caller
        /// enumerates. An element is dropped when none of its boxes is valid or when it has no
        /// family name. Its RunIndex is the index of the first graph run that contains its id, or
        /// -1.
        /// </summary>
        private IEnumerable<ElementJsonModel> ExtractElementsMetadata(List<LinkElement> elements,
            IList<GraphRun<IGraphNode>> graphRuns, CancellationToken cancellationToken)
        {
            foreach (var linkElement in elements)
            {
                OnProgress?.Invoke();
                cancellationToken.ThrowIfCancellationRequested();

                var model = new ElementJsonModel();

                var runIndex = graphRuns
                    .FirstOrDefault(run => run.Nodes.Select(n => n.ElementId)
                        .Contains(linkElement.Id, new LinkElementIdComparer()))?.Index ?? -1;
                model.RunIndex = runIndex;

                SetElementBoundingBox(linkElement, model);
                if (!model.HasValidBoundingBox()) continue;
                SetElementInformation(linkElement.Element, linkElement.Id, model);
                if (string.IsNullOrEmpty(model.FamilyName)) continue;

                SetInsulationLiningOfElement(linkElement.Element, model);
                model.LineSegments = GetElementLineSegments(linkElement);
                yield return model;
            }
        }


        /// <summary>
        /// Rooms and spaces use their boundary curves, and dimensions use their measured line.
        /// Everything else uses the rendered lines recorded by the visible-elements filter.
        /// </summary>
        private List<LineSegmentModel> GetElementLineSegments(LinkElement linkElement)
        {
            if (linkElement.Element is SpatialElement)
            {
                return GetSpatialLineSegments(linkElement);
            }

            if (linkElement.Element.IsDimension())
            {
                return GetDimensionLineSegments((Dimension)linkElement.Element);
            }

            return GetLineSegments(linkElement.Element);
        }

        /// <summary>
        /// Returns the visual start of the dimension line and its total length. Multi-segment
        /// dimensions sum their segment values, with null counted as 0. A dimension's origin is
        /// mid-segment, so half the first segment is subtracted. For origin (5,0,0), segments 4 and
        /// 6 along X, the start is (3,0,0) and the length is 10.
        /// </summary>
        private XYZ GetDimensionStartPoint(Dimension dim, out double totalLength)
        {
            // 1. Get the first segment's origin and length
            totalLength = 0;
            var line = dim.Curve as Line;
            if (line is null) return null;
            var direction = line.Direction.Normalize();
            XYZ rawStartPoint = null;
            double? rawSegmentLength;
            rawSegmentLength = null;
            if (dim.NumberOfSegments > 1)
            {
                var firstSegment = dim.Segments[0];
                if (firstSegment is not null)
                {
                    rawStartPoint = firstSegment.Origin;
                    rawSegmentLength = firstSegment.Value;
                    foreach (DimensionSegment segment in dim.Segments)
                    {
                        totalLength += segment.Value ?? 0;
                    }
                }
            }
            else
            {
                var segmentLength = dim.Value;
                // A single-segment dimension without a value, a non-line curve, or a multi-segment
                // dimension with a null first segment yields null.
                if (!segmentLength.HasValue) return null;

                rawStartPoint = dim.Origin;
                rawSegmentLength = segmentLength; // The Length of the segment
                totalLength = segmentLength.Value;
            }

            // 2. Calculate the True Start Point
            // The visual line starts at the Reference and extends backwards by half the segment length
            return rawStartPoint?.Subtract(direction.Multiply((rawSegmentLength ?? 0) / 2));
        }

        /// <summary>
        ///     Builds the line segment spanning a linear dimension.
        /// </summary>
        private List<LineSegmentModel> GetDimensionLineSegments(Dimension dimension)
        {
            // Only linear dimensions with a line representation are handled
            if (dimension.DimensionShape != DimensionShape.Linear ||
                dimension.Curve is not Line line)
                return [];


            // The end point is the start point plus the total length along the curve direction, so
            // with the example above the segment runs from (3,0,0) to (13,0,0).
            var direction = line.Direction;
            var truePoint = GetDimensionStartPoint(dimension, out var totalLenght);
            LineSegmentModel lineSegmentModel = new()
            {
                StartPoint = truePoint.ToModel(),
                EndPoint = (truePoint + (totalLenght * direction)).ToModel(),
                LineWidth = BoundingBoxPadding
            };

            return [lineSegmentModel];
        }


        /// <summary>
        /// Text elements contribute no line segments, and neither does an element for which the
        /// filter recorded no render result.
        /// </summary>
        private List<LineSegmentModel> GetLineSegments(Element element)
        {
            if (element.IsTextElement())
                return new List<LineSegmentModel>();
            var orientationInfo = _visibleElementsFilter.GetElementLines(element);
            if (orientationInfo == null)
                return new List<LineSegmentModel>();
            return GetLineSegments(orientationInfo);
        }

        /// <summary>
        /// Only the end points of each boundary curve are kept, so an arc becomes its chord. For a
        /// room in a linked model, the link instance's total transform moves the points into host
        /// coordinates.
        /// </summary>
        private List<LineSegmentModel> GetSpatialLineSegments(LinkElement linkElement)
        {
            var spatialLineSegmentModels = new List<LineSegmentModel>();
            if (linkElement.Element is SpatialElement spatialElement)
            {
                var transform = Transform.Identity;

                if (linkElement.Id.LinkInstanceId != ElementId.InvalidElementId)
                {
                    var revitLinkInstance = _document.GetElement(linkElement.Id.LinkInstanceId) as RevitLinkInstance;
                    transform = revitLinkInstance!.GetTotalTransform();
                }

                var options = new SpatialElementBoundaryOptions();
                var boundarySegments = spatialElement.GetBoundarySegments(options);
                foreach (var boundarySegmentLoop in boundarySegments)
                {
                    foreach (var boundarySegment in boundarySegmentLoop)
                    {
                        var curve = boundarySegment.GetCurve();
                        var start = curve.GetEndPoint(0);
                        var end = curve.GetEndPoint(1);
                        LineSegmentModel lineSegmentModel = new()
                        {
                            StartPoint = transform.OfPoint(start).ToModel(),
                            EndPoint = transform.OfPoint(end).ToModel(),
                            LineWidth = BoundingBoxPadding
                        };

                        spatialLineSegmentModels.Add(lineSegmentModel);
                    }
                }
            }

            return spatialLineSegmentModels;
        }

        /// <summary>
        /// Segments are rotated into view axes before de-duplication, so the 2D comparer can merge
        /// duplicates that differ only in depth. If 800 distinct segments remain, the 500 longest
        /// are exported.
        /// </summary>
        private List<LineSegmentModel> GetLineSegments(ElementRenderResult renderResult)
        {
            var lineSegments = renderResult.LineSegments
                .Select(l => new LineSegmentRecord(_viewTransform.Inverse.OfPoint(l.Start),
                    _viewTransform.Inverse.OfPoint(l.End))
                {
                    LineWidth = l.LineWidth
                })
                .Distinct(new LineSegment2DEqualityComparer())
                .ToList();

            var topSegments = lineSegments.Count <= MaxLineSegmentPerElementToExport
                ? lineSegments
                : lineSegments.OrderByDescending(t => t.Lenght).Take(MaxLineSegmentPerElementToExport);

            return topSegments.Select(l => new LineSegmentModel
            {
                StartPoint = l.Start.ToModel(),
                EndPoint = l.End.ToModel(),
                LineWidth = l.LineWidth
            }).ToList();
        }

        /// <summary>
        /// Text gets one box per rendered text run, dimensions get one per segment, and other
        /// elements get a single box plus its corner points in model space. Null box models are
        /// filtered out, so an empty list makes the element fail HasValidBoundingBox.
        /// </summary>
        private void SetElementBoundingBox(LinkElement linkElement, ElementJsonModel model)
        {
            if (linkElement.Element.IsTextElement())
            {
                var boundingBoxes = GetTextBoundingBoxes(linkElement);
                model.BoundingBoxList = boundingBoxes.Select(GetBoundingBoxModel).Where(b => b != null).ToList();
            }
            else if (linkElement.Element.IsDimension())
            {
                var boundingBoxes = GetDimensionBoundingBoxes(linkElement.Element as Dimension);
                model.BoundingBoxList = boundingBoxes.Select(GetBoundingBoxModel).Where(b => b != null).ToList();
            }
            else
            {
                var boundingBox = GetElementBoundingBox(linkElement);
                model.BoundingBoxPoints = (boundingBox?.Points ?? new List<XYZ>())
                    .Select(p => p.ToModel()).ToList();
                var boundingBoxModel = GetBoundingBoxModel(boundingBox);
                if (boundingBoxModel != null) model.BoundingBoxList = new List<BoundingBoxModel> { boundingBoxModel };
            }
        }

        /// <summary>
        /// A dimension with one segment or fewer is measured as a whole; otherwise one box is
        /// produced per DimensionSegment. An individual result can be null, and the caller filters
        /// it out.
        /// </summary>
        private IEnumerable<BoundingBox2D> GetDimensionBoundingBoxes(Dimension dimension)
        {
            var boundingBoxCalculator = new DimensionBoundingBoxCalculator(_activeView, _logger);

            if (dimension.NumberOfSegments <= 1)
            {
                yield return Calculate2dBoundingBox(boundingBoxCalculator.Calculate(dimension));
            }
            else
            {
                foreach (DimensionSegment segment in dimension.Segments)
                {
                    yield return Calculate2dBoundingBox(boundingBoxCalculator.Calculate(segment, dimension));
                }
            }
        }

        /// <summary>
        /// Prefers the boxes of the text runs rendered for the element. If none survive conversion,
        /// a single box from the general calculator is used, and if that also fails, a default
        /// BoundingBox2D is used.
        /// </summary>
        private List<BoundingBox2D> GetTextBoundingBoxes(LinkElement linkElement)
        {
            var elementTexts = _visibleElementsFilter.GetElementTexts(linkElement.Element);
            var boundingBoxes = elementTexts
                ?.Select(t => Calculate2dBoundingBox(t.BoundingBox))
                .Where(b => b != null)
                .ToList();
            if (boundingBoxes == null || !boundingBoxes.Any())
            {
                var boundingBox = _boundingBoxManager.CalculateBoundingBoxPoints(linkElement);
                var boundingBox2d = Calculate2dBoundingBox(boundingBox) ?? new BoundingBox2D();
                boundingBoxes = new List<BoundingBox2D> { boundingBox2d };
            }

            return boundingBoxes ?? new List<BoundingBox2D>();
        }


        /// <summary>
        /// Converts a validated 2D box to its model, returning null when there is no X basis. Width
        /// and Height are half-extents. Padding is removed by shifting the center and shrinking the
        /// sides: with width 2, left padding 0.4 and right padding 0, the width becomes 1.8 and the
        /// center moves 0.2 along X.
        /// </summary>
        private BoundingBoxModel? GetBoundingBoxModel(BoundingBox2D? boundingBox)
        {
            if (boundingBox?.BasisX == null) return null;
            var basisX = boundingBox.BasisX;
            var basisY = boundingBox.BasisY;
            var min = boundingBox.Min;
            var max = boundingBox.Max;
            var center = boundingBox.Center;
            var width = boundingBox.Width;
            var height = boundingBox.Height;
            var padding = boundingBox.Padding;
            if (padding != null)
            {
                center += basisX * ((padding.Left - padding.Right) / 2) +
                          basisY * ((padding.Bottom - padding.Top) / 2);
                width = Math.Max(width - (padding.Left + padding.Right) / 2, BoundingBoxPadding);
                height = Math.Max(height - (padding.Top + padding.Bottom) / 2, BoundingBoxPadding);
                // The corners are rebuilt from the shrunk half-extents, and the padding is reset
                // to zero so that the consumer does not remove it a second time.
                var boundingBox2Dline = basisX * width + basisY * height;
                min = center - boundingBox2Dline;
                max = center + boundingBox2Dline;
                padding = Padding.Zero;
            }

            return new BoundingBoxModel
            {
                Max = max.ToModel(),
                Min = min.ToModel(),
                StartCorner = basisX.ToModel(),
                EndCorner = basisY.ToModel(),
                Type = boundingBox.Type,
                Center = center.ToModel(),
                Height = height,
                Width = width,
                Padding = padding?.ToModel()
            };
        }

        /// <summary>
        /// Starts from the view crop and pushes each side outward by its annotation crop offset
        /// multiplied by the view scale. For example, a top offset of 0.05 at scale 100 raises Top
        /// by 5. With annotation crop off, an inactive model is returned.
        /// </summary>
        private AnnotationCropModel GetAnnotationCropModel(View view)
        {
            var viewCrop = GetViewCropModel(view);
            var annotationCropActive = view.get_Parameter(BuiltInParameter.VIEWER_ANNOTATION_CROP_ACTIVE)
                .AsInteger() == 1;
            if (annotationCropActive)
            {
                var manager = view.GetCropRegionShapeManager();
                return new AnnotationCropModel(true)
                {
                    Top = viewCrop.Top + manager.TopAnnotationCropOffset * view.Scale,
                    Bottom = viewCrop.Bottom - manager.BottomAnnotationCropOffset * view.Scale,
                    Right = viewCrop.Right + manager.RightAnnotationCropOffset * view.Scale,
                    Left = viewCrop.Left - manager.LeftAnnotationCropOffset * view.Scale
                };
            }

            return new AnnotationCropModel(false);
        }

        /// <summary>
        /// The crop box corners are moved into model space and projected onto the view's up and
        /// right axes. Max and Min are then applied per axis, because a rotated crop can swap which
        /// corner is higher or further right.
        /// </summary>
        private AnnotationCropModel GetViewCropModel(View view)
        {
            if (view.CropBox == null) return new AnnotationCropModel(false);

            var transform = view.CropBox.Transform;
            var max = transform.OfPoint(view.CropBox.Max);
            var min = transform.OfPoint(view.CropBox.Min);
            var heightMax = max.DotProduct(view.UpDirection);
            var heightMin = min.DotProduct(view.UpDirection);
            var rightMax = max.DotProduct(view.RightDirection);
            var rightMin = min.DotProduct(view.RightDirection);
            var annotationCrop = new AnnotationCropModel(view.CropBoxActive)
            {
                Top = Math.Max(heightMax, heightMin),
                Bottom = Math.Min(heightMax, heightMin),
                Right = Math.Max(rightMax, rightMin),
                Left = Math.Min(rightMax, rightMin)
            };

            return annotationCrop;
        }

        /// <summary>
        /// Directions are rounded to 9 decimals, so floating-point noise from the view does not
        /// appear in the exported axes.
        /// </summary>
        private ViewDirectionModel GetViewDirectionModel(View activeView)
        {
            return new ViewDirectionModel()
            {
                ViewDirection = ModelConverters.Round(activeView.ViewDirection, 9).ToModel(),
                UpDirection = ModelConverters.Round(activeView.UpDirection, 9).ToModel(),
                RightDirection = ModelConverters.Round(activeView.RightDirection, 9).ToModel(),
            };
        }

        /// <summary>
        /// Each template tag setting is joined with its tag type from the repository. Settings
        /// whose tag type is not found are left out of the export.
        /// </summary>
        private List<TagSettingModel> GetTagSettingsModel(SettingTemplateModel settingTemplate)
        {
            var tagSettings = new List<TagSettingModel>();
            foreach (var tagSetting in settingTemplate.TagSettings)
            {
                var tagType = _tagTypeRepository.TagTypesLookup[tagSetting.TagId].FirstOrDefault();
                if (tagType == null) continue;

                var tagSettingModel = new TagSettingModel
                {
                    ElementId = tagType.TagId,
                    FamilyName = tagType.FamilyName,
                    TypeName = tagType.TypeName,
                    TypeId = tagType.TagId,
                    TagLeaderMode = tagSetting.TagLeaderMode.ToString(),
                    FamilyRotateWithComponent = tagType.RotateWithComponent,
                    PointId = tagSetting.HelperPointId,
                    Direction = tagSetting.DirectionFilter.ToString(),
                    ElementCategoryName = ((BuiltInCategory)tagSetting.ElementCategoryId).ToString(),
                    LookupKey = tagSetting.LookupKey,
                    AllowTagOverlapHost = tagSetting.AllowTagOverlapHost,
                    SingleTagPerRack = tagSetting.SingleTagPerRack,
                };

                OverrideTagPointId(tagSettingModel, tagSetting.ElementCategory, settingTemplate);
                tagSettings.Add(tagSettingModel);
            }

            return tagSettings;
        }

        /// <summary>
        /// Only categories that have settings and do not use manual preferred locations are
        /// adjusted. A missing point id, or one containing the generic marker, is replaced with
        /// OUT_Generic, and explicit point ids are left unchanged.
        /// </summary>
        private void OverrideTagPointId(TagSettingModel tagSetting, string elementCategory,
            SettingTemplateModel settingTemplate)
        {
            if (settingTemplate.ElementCategorySettings == null) return;

            settingTemplate.ElementCategorySettings.TryGetValue(elementCategory, out var categorySettings);
            if (categorySettings == null || categorySettings.ManualPreferredLocations)
                return;

            if (tagSetting.PointId == null || tagSetting.PointId.Contains(Header.GenericPointId))
                tagSetting.PointId = TagHelperPointId.OUT_Generic.ToString();
        }

        /// <summary>
        /// Basic fields are written first. Geometry, meaning lines, location and connectors, is
        /// then moved from a linked model into host coordinates using the link instance's total
        /// transform; for host elements the transform is the identity.
        /// </summary>
        private void SetElementInformation(Element element, LinkElementId elementId, ElementJsonModel model)
        {
            SetBasicInformationOfElement(element, elementId, model);
            var linkInstance = elementId.LinkInstanceId != ElementId.InvalidElementId
                ? _document.GetElement(elementId.LinkInstanceId) as RevitLinkInstance
                : null;
            var transform = linkInstance?.GetTotalTransform() ?? Transform.Identity;
            SetLineModelOfElement(element, transform, model);
            SetLocationPointOfElement(element, transform, model);
            SetConnectorsListOfElement(element, transform, model);
            SetLineWeightOfElement(element, model);
        }

        /// <summary>
        /// Checked in order: a curve-based element uses its location point, with a rotation added
        /// for straight lines, and a point-based element uses its point. A fabrication part uses
        /// the center of its view bounding box, or its origin, with rotation 0. Anything else uses
        /// its center in the view, and if that center is null no location point is set.
        /// </summary>
        private void SetLocationPointOfElement(Element element, Transform linkTransform, ElementJsonModel model)
        {
            if (element.Location is LocationCurve locationCurve)
            {
                var point = element.GetElementLocationPoint();
                point = linkTransform.OfPoint(point);
                model.LocationPoint = new LocationPointModel(point.X, point.Y, point.Z);

                if (locationCurve.Curve is Line line)
                {
                    model.LocationPoint.Rotation = GetLineRotation(line);
                }
            }
            else if (element.Location is LocationPoint pointLocation)
            {
                var point = linkTransform.OfPoint(pointLocation.Point);
                model.LocationPoint = new LocationPointModel(point.X, point.Y, point.Z);
            }
            else if (element is FabricationPart elementOfFabrication)
            {
                var boundingBox = element.get_BoundingBox(_activeView);
                var centerPoint = boundingBox != null
                    ? (boundingBox.Min + boundingBox.Max) / 2
                    : elementOfFabrication.Origin;
                centerPoint = linkTransform.OfPoint(centerPoint);
                model.LocationPoint = new LocationPointModel(centerPoint.X, centerPoint.Y, centerPoint.Z)
                {
                    Rotation = 0
                };
            }
            else
            {
                var centerPoint = element.GetElementCenterPoint(_activeView);
                if (centerPoint != null)
                {
                    centerPoint = linkTransform.OfPoint(centerPoint);
                    model.LocationPoint =
                        new LocationPointModel(centerPoint.X, centerPoint.Y, centerPoint.Z);
                }
            }
        }

        private void SetLineWeightOfElement(Element element, ElementJsonModel model)
        {
            model.LineWeight = 0.5;
        }

        /// <summary>
        /// A grid uses its line as drawn in this view instead of its location curve. Only straight
        /// lines are recorded, so arcs and other curves leave Lines empty.
        /// </summary>
        private void SetLineModelOfElement(Element element, Transform linkTransform, ElementJsonModel model)
        {
            model.Lines = new List<LineModel>();
            Curve curve = null;
            if (element.Location is LocationCurve locationCurve)
                curve = locationCurve.Curve;
            if (element is Grid grid)
            {
                curve = grid.GetGridLineInView(_activeView);
            }

            if (curve is not Line line) return;
            model.Lines.Add(GetLineModel(line, linkTransform));
        }

        /// <summary>
        /// Gives the angle from the line to the view's right direction about the view direction,
        /// with the Revit result in the range 0 to 2π. When the view's north parameter is 1, the
        /// direction is first mapped through the inverse of the active project location's total
        /// transform.
        /// </summary>
        private double GetLineRotation(Line line)
        {
            var direction = line.Direction;
            var isRevitLinkInstance = CheckViewOrientation(_activeView);

            if (isRevitLinkInstance)
            {
                var transform = _document.ActiveProjectLocation.GetTotalTransform().Inverse;
                direction = transform.OfVector(direction);
            }

            var angle = direction.AngleOnPlaneTo(_activeView.RightDirection, _activeView.ViewDirection);
            return angle;
        }

        private bool CheckViewOrientation(View view)
        {
            var p = view.get_Parameter(BuiltInParameter.PLAN_VIEW_NORTH);
            return p != null && p.HasValue && p.AsInteger() == 1;
        }

        /// <summary>
        /// Connectors are sorted by Id so the output order is stable. Connectors with no qualifying
        /// neighbours are dropped, and any exception is logged as a warning, leaving Connectors
        /// unset instead of failing the export.
        /// </summary>
        private void SetConnectorsListOfElement(Element element, Transform linkTransform, ElementJsonModel model)
        {
            try
            {
                var connectors = Elements.GetPhysicalConnectors(element);
                model.Connectors = connectors.OrderBy(c => c.Id).Select(c => ToModel(c, element, linkTransform))
                    .Where(c => c.AllRefs.Any()).ToList();
            }
            catch (Exception ex)
            {
                _logger.Warning(ex, Resources.WarningConnectorElementLog, element.Id.GetIDValue());
            }
        }

        /// <summary>
        /// Lists the owner ids of connected connectors. References of invalid connector types, and
        /// those owned by the element itself, are left out.
        /// </summary>
        private ConnectorModel ToModel(Connector connector, Element element, Transform linkTransform)
        {
            var connectorModel = new ConnectorModel
            {
                Origin = linkTransform.OfPoint(connector.Origin).ToModel(),
                AllRefs = new List<string>()
            };
            foreach (Connector refConnector in connector.AllRefs)
            {
                if (!Elements.IsValidConnectorType(refConnector.ConnectorType)) continue;
                if (refConnector.Owner.Id == element.Id) continue;
                connectorModel.AllRefs.Add(refConnector.Owner.Id.GetIDValue().ToString());
            }

            return connectorModel;
        }

        /// <summary>
        /// The tag head position becomes the location. A tag that rotates with its component gets
        /// rotation 0 and is reported horizontal, which does not happen when the tagged element is
        /// one Elements.IsRisserDropperLocationCurve reports true for. Otherwise a vertical tag is
        /// reported at π/2. Tags are pinned in Dimension requests.
        /// </summary>
        private void SetSpecialInformationOfIndependentTag(ITagProxy tag, ElementJsonModel model)
        {
            model.TagText = tag.TagText;
            model.ParentId = GetTagParentId(tag).ToUniqueId();
            model.Type = typeof(IndependentTag).ToString();
            var tagType = _tagTypeRepository.TagTypesLookup[tag.GetTypeId().GetIDValue()]
                .FirstOrDefault();
            var linkElement = _document.GetLinkElement(tag.TaggedElementId);
            model.TagRotateWithComponent = tagType?.RotateWithComponent == true &&
                                           !Elements.IsRisserDropperLocationCurve(linkElement,
                                               _activeView);
            model.TagIsArrowhead = tagType?.IsArrowhead;
            model.LocationPoint = new LocationPointModel(tag.TagHeadPosition.X, tag.TagHeadPosition.Y,
                tag.TagHeadPosition.Z);
            if (_annotaionRequestType == AnnotaionRequestType.Dimension) model.Pinned = true;

            if (model.TagRotateWithComponent == true)
            {
                model.LocationPoint.Rotation = 0;
                model.TagOrientation = TagOrientation.Horizontal.ToString();
            }
            else
            {
                model.LocationPoint.Rotation =
                    tag.TagOrientation == TagOrientation.Horizontal ? 0 : Math.PI / 2;
                model.TagOrientation = tag.TagOrientation.ToString();
            }
        }

        /// <summary>
        /// Redirects a tag on insulation or lining to the host element. A tag on an assembly is
        /// redirected to its visible member closest to the assembly center, and any other tagged
        /// element is its own parent. A tag with no tagged id gets an invalid id.
        /// </summary>
        private LinkElementId GetTagParentId(ITagProxy tag)
        {
            if (tag.TaggedElementId == null) return new LinkElementId(ElementId.InvalidElementId);

            var taggedElementId = tag.TaggedElementId;
            var taggedElement = _document.GetLinkElement(taggedElementId);
            if (taggedElement is DuctInsulation ductInsulationElement)
            {
                return GetLinkElementId(
                    ductInsulationElement.HostElementId, taggedElementId.LinkInstanceId);
            }

            if (taggedElement is PipeInsulation pipeInsulationElement)
            {
                return GetLinkElementId(
                    pipeInsulationElement.HostElementId, taggedElementId.LinkInstanceId);
            }

            if (taggedElement is DuctLining ductLiningElement)
            {
                return GetLinkElementId(
                    ductLiningElement.HostElementId, taggedElementId.LinkInstanceId);
            }

            if (taggedElement is AssemblyInstance assemblyElement)
            {
                var members = assemblyElement.GetMembers();

                var farPoint = new XYZ(int.MaxValue, int.MaxValue, int.MaxValue);
                var assemblyCenter = assemblyElement.GetElementLocationPoint();
                // Members with no location point are measured from a point at int.MaxValue, so
                // they sort after every located member.
                var memberElement = members.Where(x => _visibleElementsFilter.IsVisible(x))
                    .OrderBy(e => (e.GetElementLocationPoint() ?? farPoint)
                        .DistanceTo(assemblyCenter))
                    .FirstOrDefault();
                return GetLinkElementId(memberElement?.Id, taggedElementId.LinkInstanceId);
            }

            return taggedElementId;
        }

        /// <summary>
        /// A null or invalid id gives an invalid LinkElementId. A valid id is paired with the link
        /// instance when one is given, and used alone otherwise.
        /// </summary>
        private LinkElementId GetLinkElementId(ElementId? elementId, ElementId linkInstanceId)
        {
            if (elementId == null) return new LinkElementId(ElementId.InvalidElementId);
            if (elementId == ElementId.InvalidElementId)
                return new LinkElementId(ElementId.InvalidElementId);
            if (linkInstanceId != ElementId.InvalidElementId) return new LinkElementId(linkInstanceId, elementId);

            return new LinkElementId(elementId);
        }


        /// <summary>
        /// A fabrication part reports its own insulation and lining thickness. Other elements take
        /// the largest thickness among their insulation and lining elements. If Revit throws an
        /// ArgumentException, both values are set to zero.
        /// </summary>
        private void SetInsulationLiningOfElement(Element element, ElementJsonModel model)
        {
            try
            {
                if (element is FabricationPart fabricationElement)
                {
                    model.Insulation = fabricationElement.InsulationThickness;
                    model.Lining = fabricationElement.LiningThickness;
                    return;
                }

                var insulationOwnerIds = InsulationLiningBase.GetInsulationIds(element.Document, element.Id);
                foreach (var insulationElementId in insulationOwnerIds)
                {
                    if (element.Document.GetElement(insulationElementId) is not InsulationLiningBase
                        insulationElement) continue;
                    model.Insulation = Math.Max(model.Insulation, insulationElement.Thickness);
                }

                var liningOwnerIds = InsulationLiningBase.GetLiningIds(element.Document, element.Id);
                foreach (var liningElementId in liningOwnerIds)
                {
                    if (element.Document.GetElement(liningElementId) is not InsulationLiningBase
                        liningElement) continue;
                    model.Lining = Math.Max(model.Lining, liningElement.Thickness);
                }
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException)
            {
                model.Lining = 0;
                model.Insulation = 0;
            }
        }

        private LineModel GetLineModel(Line line, Transform transform)
        {
            return new LineModel
            {
                Original = transform.OfPoint(line.Origin).ToModel(),
                Points = line.Tessellate().Select(x => transform.OfPoint(x)).ToModel(),
                Direction = transform.OfVector(line.Direction).ToModel(),
                Orientation = transform.OfVector(line.Direction).GetOrientation(_activeView).ToString()
            };
        }

        /// <summary>
        /// Pinned starts as the element's own flag and is then only ever raised. Old annotations
        /// are pinned when the job creates tags in OnlyNewTags mode, linked elements are always
        /// pinned, and dimensions are pinned and flagged as old.
        /// </summary>
        private void SetBasicInformationOfElement(Element element, LinkElementId elementId, ElementJsonModel model)
        {
            if (element == null) return;
            model.ElementId = elementId.ToUniqueId();
            model.Linked = element.Document.IsLinked;
            model.UniqueId = element.UniqueId;
            model.Type = !element.IsTag() && element is IndependentTag
                ? typeof(Element).ToString()
                : element.GetType().ToString();
            model.FamilyName = element.GetFamilyType()?.FullName;
            model.TypeName = element.GetTypeName();
            model.TypeId = element.GetTypeId()?.GetIDValue() ?? 0;
            model.CategoryName = element.Category.ToBuiltInCategory().ToString();
            model.Pinned = element.Pinned;
            model.ElementDirection = Elements.GetElementDirection(element, _activeView).ToString();
            // A nested family instance gets its super component as parent, in the same link
            // context as the element.
            if (element is FamilyInstance { SuperComponent: not null } subElement)
                model.ParentId = GetLinkElementId(subElement.SuperComponent.Id, elementId.LinkInstanceId).ToUniqueId();
            if (_annotationType.CreatesTags() && _arrangementMode == ArrangementMode.OnlyNewTags &&
                _oldAnnotations?.Contains(element.Id) == true) model.Pinned = true;
            if (model.Linked) model.Pinned = true;
            if (element.IsDimension())
            {
                model.Pinned = true;
                model.IsOldAnnotation = true;
            }
        }

        /// <summary>
        /// A tag counts as old in an Arrange job or when it is in the old-annotation set. Settings
        /// are matched by the tagged element's category and the tag's type. A new tag on a typed
        /// host also needs the host type among the setting's selected family types. When no setting
        /// matches, the tag is pinned.
        /// </summary>
        private void SetTagSettingLookupKey(ITagProxy tag, ElementJsonModel model, SettingTemplateModel settingTemplate)
        {
            var isOldTag = false;

            var requestBelogsToReArrangeAction = _annotationType == AnnotationJobAction.Arrange;
            if (requestBelogsToReArrangeAction || _oldAnnotations.Contains(tag.Id))
            {
                isOldTag = true;
            }

            model.IsOldAnnotation = isOldTag;
            var linkElement = _document.GetLinkElement(tag.TaggedElementId);
            var elementCategory = linkElement?.Category?.Id?.GetIDValue() ??
                                  ElementId.InvalidElementId.GetIDValue();

            var elementInfoModel =
                _mechanicalElementsLookup[(BuiltInCategory)elementCategory].FirstOrDefault();


            var hostElementType = linkElement?.GetTypeId() ?? ElementId.InvalidElementId;

            // An element counts as having no type when its category is marked NoTypes in the
            // mechanical lookup, or when its type id is invalid; the host-type filter is then
            // bypassed.
            var elementHasNoType = elementInfoModel?.NoTypes == true || hostElementType == ElementId.InvalidElementId;

            var tagSettingModel =
                settingTemplate.TagSettings.Where(t => t.ElementCategoryId == elementCategory)
                    .Where(t => isOldTag || elementHasNoType ||
                                t.FamilyTypes.Where(x => x.Selected).Select(x => x.Id)
                                    .Contains(hostElementType.GetIDValue()))
                    .FirstOrDefault(t => t.TagId == tag.GetTypeId().GetIDValue());

            if (tagSettingModel == null)
            {
                model.Pinned = true;
                model.TagSettingLookupKey =
                    Header.TagSettingLookupKeyAsDontCancel;
                return;
            }

            model.TagSettingLookupKey = tagSettingModel.LookupKey;
            // The leader end is pinned only for free leaders that either use an alternate
            // start/end route, belong to rebar tags, or come from spot tags.
            model.TagLeaderEndPinned = tag.HasLeader &&
                                       tag.LeaderEndCondition == LeaderEndCondition.Free &&
                                       (tagSettingModel.AlternateStartEndRoute ||
                                        tag.Category.ToBuiltInCategory() ==
                                        BuiltInCategory.OST_RebarTags ||
                                        tag is SpotTagProxy);
        }

        /// <summary>
        /// A free leader's end and elbow are copied directly. An attached leader is switched to
        /// Free so that its end and elbow can be read, then switched back. This is only possible
        /// while the document is modifiable, otherwise the attached leader is left out.
        /// </summary>
        private void SetTagLeaderInfo(ITagProxy tag, ElementJsonModel model)
        {
            if (tag == null) return;

            if (!tag.HasLeader) return;

            if (tag.LeaderEndCondition == LeaderEndCondition.Free)
            {
                model.TagLeaderEnd = tag.LeaderEnd?.ToModel();
                model.TagLeaderElbow = tag.LeaderElbow?.ToModel();
                model.TagHasLeader = true;
            }
            else if (tag.LeaderEndCondition == LeaderEndCondition.Attached)
            {
                if (tag.Element.Document.IsModifiable)
                {
                    tag.LeaderEndCondition = LeaderEndCondition.Free;
                    model.TagLeaderEnd = tag.LeaderEnd.ToModel();
                    model.TagLeaderElbow = tag.LeaderElbow.ToModel();
                    model.TagHasLeader = true;
                    tag.LeaderEndCondition = LeaderEndCondition.Attached;
                }
            }
        }

        /// <summary>
        /// A room or space whose location point is not inside it in this view has its corner points
        /// replaced by that one point. The box is taken from the rendered lines when possible, then
        /// from the general calculator, and finally from a default BoundingBox2D.
        /// </summary>
        private BoundingBox2D? GetElementBoundingBox(LinkElement linkElement)
        {
            IList<XYZ>? points = null;
            BoundingBox boundingBox = null;
            BoundingBox2D boundingBox2D = null;

            if (linkElement.Element is SpatialElement spatialElement &&
                spatialElement.Location is LocationPoint spatialElementLocationPoint)
            {
                var result = spatialElement.IsPointInside(spatialElementLocationPoint.Point, _activeView);
                if (result == false)
                {
                    points = new List<XYZ> { spatialElementLocationPoint.Point };
                }
            }

            var renderResult = _visibleElementsFilter.GetElementLines(linkElement.Element);
            if (renderResult != null)
            {
                boundingBox = CalculateBoundingBoxFromRenderResult(linkElement.Element, renderResult);
                boundingBox2D = Calculate2dBoundingBox(boundingBox);
            }

            if (boundingBox2D == null)
            {
                boundingBox = _boundingBoxManager.CalculateBoundingBoxPoints(linkElement);
                boundingBox2D = Calculate2dBoundingBox(boundingBox) ?? new BoundingBox2D();
            }

            // Corner points come from the 3D box mapped through its transform into model space,
            // unless the spatial override above supplied a point.
            boundingBox2D.Points = points ?? boundingBox?.GetPoints()
                .Select(boundingBox.Transform.OfPoint)
                .ToList();

            return boundingBox2D;
        }

        /// <summary>
        /// The element's 2D transform is rescaled to unit basis, and the rendered points are
        /// expressed in it to take a local min and max. Grids drop their single longest segment
        /// first. With no segments the point list is empty and Min throws, so the catch logs a
        /// warning and returns null.
        /// </summary>
        public BoundingBox CalculateBoundingBoxFromRenderResult(Element element,
            ElementRenderResult renderResult)
        {
            try
            {
                var transform = element.GetElement2DTransform(_activeView) ?? Transform.Identity;
                transform = transform.ScaleBasisAndOrigin(1 / transform.Scale);
                var lineSegments = renderResult.LineSegments;
                if (element.Category?.ToBuiltInCategory() == BuiltInCategory.OST_Grids)
                {
                    lineSegments = lineSegments.OrderByDescending(l => l.Lenght).Skip(1).ToList();
                }
                var allLinesPoints = renderResult.LineSegments.Count <= 0 ? [] : GetLineSegmentsPoints(lineSegments);

                var allPoints = allLinesPoints.ToList().Select(transform.Inverse.OfPoint).ToList();

                var (min, max) = GetMinMax(allPoints);

                var boundingBox = new BoundingBox(min, max, transform)
                {
                    Type = BoundingBoxType.Rendered
                };
                return boundingBox;
            }
            catch (Exception ex)
            {
                _logger.Warning(ex,
                    Resources.CantExportBoundingBoxElementRender + element?.Id +
                    Resources.CheckViewHasNeededViewPlan);
                return null;
            }
        }

        private IEnumerable<XYZ> GetLineSegmentsPoints(List<LineSegmentRecord> lineSegments)
        {
            foreach (var segment in lineSegments)
            {
                yield return segment.Start;
                yield return segment.End;
            }
        }

        /// <summary>
        /// The min and max are taken per component, so the two returned corners need not be actual
        /// points from the list.
        /// </summary>
        private (XYZ Min, XYZ Max) GetMinMax(List<XYZ> points)
        {
            var minX = points.Min(p => p.X);
            var minY = points.Min(p => p.Y);
            var minZ = points.Min(p => p.Z);

            var maxX = points.Max(p => p.X);
            var maxY = points.Max(p => p.Y);
            var maxZ = points.Max(p => p.Z);

            return (new XYZ(minX, minY, minZ), new XYZ(maxX, maxY, maxZ));
        }

        /// <summary>
        /// Picks the 3D-view or plan projection by view type. The result is rejected unless its two
        /// bases are perpendicular and each has a length of 1, all within 0.001, so callers receive
        /// either null or an orthonormal box.
        /// </summary>
        public BoundingBox2D? Calculate2dBoundingBox(BoundingBox? boundingBox)
        {
            if (boundingBox == null) return null;

            var boundingBox2D = _activeView is View3D
                ? Calculate2dBoundingBoxFor3dView(boundingBox)
                : Calculate2dBoxForViewPlane(boundingBox);
            if (boundingBox2D == null) return null;
            if (!boundingBox2D.BasisX.DotProduct(boundingBox2D.BasisY).IsAlmostEqual(0, 0.001)) return null;
            if (!boundingBox2D.BasisX.GetLength().IsAlmostEqual(1, 0.001)) return null;
            if (!boundingBox2D.BasisY.GetLength().IsAlmostEqual(1, 0.001)) return null;

            return boundingBox2D;
        }

        /// <summary>
        /// The box's X basis is flattened into the view plane as the box X axis, and Y is that axis
        /// turned a quarter turn clockwise. Width and height are half the projections of diagonals
        /// between extreme corners: opposite X extremes for the width and opposite Y extremes for
        /// the height.
        /// </summary>
        private BoundingBox2D Calculate2dBoundingBoxFor3dView(BoundingBox boundingBox)
        {
            var boundingBoxTransform = boundingBox.Transform ?? Transform.Identity;
            boundingBoxTransform = _viewTransform.Inverse.Multiply(boundingBoxTransform);
            var minPoint = boundingBoxTransform.OfPoint(boundingBox.Min);
            var maxPoint = boundingBoxTransform.OfPoint(boundingBox.Max);
            var middlePoint = (minPoint + maxPoint) / 2;

            XYZ newDirectionX = new XYZ(
                boundingBoxTransform.BasisX.X,
                boundingBoxTransform.BasisX.Y,
                0).Normalize();
            // When the X basis points almost straight along the view depth, its flattened length
            // is near zero. X is then rebuilt from its components along the dominant world axes of
            // the view's right and up directions.
            if (newDirectionX.GetLength().IsAlmostEqual(0, 0.001))
            {
                newDirectionX = new XYZ(
                    boundingBoxTransform.BasisX.DotProduct(FindMaxAxis(_activeView.RightDirection)),
                    boundingBoxTransform.BasisX.DotProduct(FindMaxAxis(_activeView.UpDirection)),
                    0).Normalize();
            }

            XYZ newDirectionY = new XYZ(newDirectionX.Y, -newDirectionX.X, 0).Normalize();

            var points = boundingBox.GetPoints().Select(boundingBoxTransform.OfPoint).ToArray();

            var furthestPoint = points.OrderByDescending(p => p.X).ThenBy(p => p.Y).First();
            var nearestPoint = points.OrderBy(p => p.X).ThenByDescending(p => p.Y).First();

            var connectorLineForWideSite = furthestPoint - new XYZ(nearestPoint.X, nearestPoint.Y, furthestPoint.Z);

            var horizontalRotateAngle = newDirectionX.AngleOnPlaneTo(connectorLineForWideSite, XYZ.BasisZ);

            var chXWidth = connectorLineForWideSite.GetLength() * Math.Cos(horizontalRotateAngle);

            var furthestPointForHeightSite = points.OrderByDescending(p => p.Y).ThenBy(p => p.X).First();

            var nearestPointForHeightSite = points.OrderBy(p => p.Y).ThenByDescending(p => p.X).First();

            var connectorLineForHeightSite = furthestPointForHeightSite -
                                             new XYZ(nearestPointForHeightSite.X,
                                                 nearestPointForHeightSite.Y, furthestPointForHeightSite.Z);

            // When the box's Y axis lies within the 0.3 tolerance of world X, the height reuses
            // the width diagonal instead of the Y-extreme diagonal.
            if (Math.Abs(newDirectionY.DotProduct(XYZ.BasisX)).IsAlmostEqual(1, 0.3))
            {
                connectorLineForHeightSite = connectorLineForWideSite;
            }

            var verticalRotateAngle = newDirectionX.AngleOnPlaneTo(connectorLineForHeightSite, XYZ.BasisZ);

            var chYHeight = connectorLineForHeightSite.GetLength() * Math.Sin(verticalRotateAngle);

            return new BoundingBox2D
            {
                BasisX = newDirectionX,
                BasisY = newDirectionY,
                Width = Math.Max(Math.Abs(chXWidth) / 2, BoundingBoxPadding),
                Height = Math.Max(Math.Abs(chYHeight) / 2, BoundingBoxPadding),
                Center = new XYZ(middlePoint.X, middlePoint.Y, 0),
                Min = minPoint,
                Max = maxPoint,
                Type = boundingBox.Type,
            };
        }

        /// <summary>
        /// Returns the world axis with the largest absolute component, with ties going to X and
        /// then Y. For example, (0.6, 0.8, 0) gives BasisY.
        /// </summary>
        private XYZ FindMaxAxis(XYZ point)
        {
            var xAbs = Math.Abs(point.X);
            var yAbs = Math.Abs(point.Y);
            var zAbs = Math.Abs(point.Z);
            var max = new[] { xAbs, yAbs, zAbs }.Max();
            if (max.IsAlmostEqual(xAbs, 0.001)) return XYZ.BasisX;
            if (max.IsAlmostEqual(yAbs, 0.001)) return XYZ.BasisY;
            return XYZ.BasisZ;
        }

        /// <summary>
        /// Keeps the first two basis vectors of the box that lie in the view plane, meaning their
        /// view-space Z is near 0, and returns null if fewer than two do. Half-extents come from
        /// center to max: for a box from (0,0,0) to (4,2,1) with identity transforms, the width is
        /// 2 and the height is 1.
        /// </summary>
        private BoundingBox2D? Calculate2dBoxForViewPlane(BoundingBox boundingBox)
        {
            var transform = boundingBox.Transform ?? Transform.Identity;
            transform = _viewTransform.Inverse.Multiply(transform);
            var basisZero = new List<XYZ>();
            for (var i = 0; i < 3; i++)
            {
                var basis = transform.get_Basis(i);
                if (basis.Z.IsAlmostEqual(0, 0.001)) basisZero.Add(basis);
            }

            if (basisZero.Count < 2) return null;

            var basisX = basisZero[0];
            var basisY = basisZero[1];
            var minPoint = transform.OfPoint(boundingBox.Min);
            var maxPoint = transform.OfPoint(boundingBox.Max);
            var center = (minPoint + maxPoint) / 2;
            var unsignedDistance = maxPoint - center;
            return new BoundingBox2D
            {
                BasisX = new XYZ(basisX.X, basisX.Y, 0).Normalize(),
                BasisY = new XYZ(basisY.X, basisY.Y, 0).Normalize(),
                Width = Math.Max(Math.Abs(unsignedDistance.DotProduct(basisX)), BoundingBoxPadding),
                Height = Math.Max(Math.Abs(unsignedDistance.DotProduct(basisY)), BoundingBoxPadding),
                Center = center,
                Min = minPoint,
                Max = maxPoint,
                Type = boundingBox.Type,
            };
        }
    }
}
