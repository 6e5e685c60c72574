/*
 * Tags a run of connected mechanical elements in the active plan or section view, and can also add
 * spot elevations along it. Run first takes the elements from the current selection or a pick
 * prompt. It then builds one Node per element from its physical connectors, in parallel, and keeps
 * nodes with at most one neighbour as preferred start points. It also indexes the tags already in
 * the view. TagAllElements then repeatedly takes an unprocessed start node, walks its run
 * depth-first, and places tags and spot elevations inside a single transaction. Each element's
 * alignment relative to the view's right and up directions drives tag orientation and spot
 * elevation placement, and _processedElements, _prevAlignment and the OldTags/NewTags sets are
 * shared between these steps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using RalviNix.SmartAnnotation.Controls;
using RalviNix.SmartAnnotation.Filters;
using RalviNix.SmartAnnotation.Helpers;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities.Utility;
using RalviNix.SmartAnnotation.Properties;
using RalviNix.SmartAnnotation.Repositories;
using RalviNix.SmartAnnotation.Views;
using Serilog;
using static RalviNix.SmartAnnotation.OtherImportantFunctionalities.Utility.Elements;
using static RalviNix.SmartAnnotation.OtherImportantFunctionalities.Utility.Tag;
using Element = Autodesk.Revit.DB.Element;
using Line = Autodesk.Revit.DB.Line;
using SettingsTemplate = RalviNix.SmartAnnotation.Repositories.SettingsTemplateRepository;
using ElementAlignment = RalviNix.SmartAnnotation.Models.ElementRotation.Alignments;

namespace RalviNix.SmartAnnotation.Managers
{
    /// <summary>
    /// Used once per command: construct, call Run, then Dispose to release the progress handler.
    /// </summary>
    public class Graph : IDisposable
    {
        private readonly Document _document;
        private readonly UIDocument _uiDocument;
        /// <summary>
        /// Ids of tags already in the view that reference a selected element, plus spot elevations
        /// referencing one. FilterOldTags replaces this set, and DestroyTag removes any id it
        /// deletes.
        /// </summary>
        public HashSet<ElementId> OldTags;
        /// <summary>
        /// Ids of tags and spot elevations created during this run, minus any that
        /// DestroyAlternateTags deleted again.
        /// </summary>
        public HashSet<ElementId> NewTags;

        private readonly SettingTemplateModel _settingTemplate;

        /// <summary>
        /// Every node built from the selection. It is written from the parallel loop in
        /// BuildGraphFromSelectedElements, so adds go through _lockObject.
        /// </summary>
        private List<Node> _allNodes = new List<Node>();

        private readonly View _view;
        /// <summary>
        /// True when the view's VIEWER_SCALE_DISPLAY_UNITS parameter holds the integer 1. Only then
        /// does GetProjectedVec map directions through _viewTransform before alignment is judged.
        /// </summary>
        private readonly bool _viewIsMetric;
        /// <summary>
        /// Inverse of the active project location's total transform, applied to line directions
        /// when _viewIsMetric is set.
        /// </summary>
        private readonly Transform _viewTransform;
        /// <summary>
        /// Write lock serialising _allNodes.Add calls made from Parallel.ForEach worker threads.
        /// </summary>
        private readonly ReaderWriterLockSlim _lockObject;

        /// <summary>
        ///     Set of element ids processed for assigning new tags
        /// </summary>
        private HashSet<int> _processedElements;

        /// <summary>
        ///     Set of element ids on the current level
        /// </summary>
        private HashSet<ElementId> _selectedElements;

        /// <summary>
        ///     Cleaned up graph based on level and type of equipments
        /// </summary>
        private List<Node> _trimmedNodes;

        private List<BuiltInCategory> MechanicalElementsCategories => ElementTypeRepository.GetElementsCategories();

        public HashSet<ElementId> SelectedElements => _selectedElements;

        /// <summary>
        /// Index of every IndependentTag owned by the view, keyed by the tagged element's integer
        /// id and not limited to selected elements. This lets CollectTags also find tags on lining
        /// and insulation elements.
        /// </summary>
        private ILookup<int, IndependentTag> _independentTagsLookup;

        /// <summary>
        /// Caller-supplied handler, or a ProgressbarWindow created in SetProgressBarWindow. It also
        /// carries the cancellation token checked throughout.
        /// </summary>
        private IActionProgressHandler _progressHandler;

        /// <summary>
        /// Last alignment seen while walking a run. AssignTags and GetDirectionRulePoints both
        /// reset and reuse it, so neither may rely on a value left by the other.
        /// </summary>
        private ElementAlignment? _prevAlignment;
        /// <summary>
        /// Recreated for each run in AssignTags(List&lt;Node&gt;), so duplicate locations are only
        /// checked within one run.
        /// </summary>
        private DuplicateTagLocationChecker _duplicateTagLocationChecker;

        /// <summary>
        /// Captures the active view and the default setting template once. All later alignment and
        /// tagging uses this view even if the active view changes.
        /// </summary>
        public Graph(Document document, UIDocument uiDocument, IActionProgressHandler progressHandler = null)
        {
            _document = document;
            _view = document.ActiveView;
            _uiDocument = uiDocument;
            _progressHandler = progressHandler;

            _settingTemplate = new SettingsTemplate(_document).GetDefaultSettingTemplate();

            _viewIsMetric = IsViewPlanMetric(_view);

            _viewTransform = _document.ActiveProjectLocation.GetTotalTransform().Inverse;

            _lockObject = new ReaderWriterLockSlim();

            OldTags = new HashSet<ElementId>();
            NewTags = new HashSet<ElementId>();
        }

        /// <summary>
        /// The order is required. SetProgressBarWindow and BuildGraphFromSelectedElements read
        /// _selectedElements, TrimNodes needs _allNodes filled, and FilterOldTags needs
        /// _selectedElements to pick old tags.
        /// </summary>
        private void Init()
        {
            SelectMechanicalElements();
            SetProgressBarWindow();
            BuildGraphFromSelectedElements();
            TrimNodes();
            FilterOldTags();
        }

        /// <summary>
        /// For any other view type, Run returns before selection, so nothing is prompted, built or
        /// changed.
        /// </summary>
        public void Run()
        {
            // Prevent tagging for imported views
            if (!(_view is ViewPlan) && !(_view is ViewSection)) return;

            Init();

            TagAllElements();
        }

        /// <summary>
        /// Creates a default progress window when none was injected. Then it sizes the bar for two
        /// passes.
        /// </summary>
        private void SetProgressBarWindow()
        {
            if (_progressHandler == null)
            {
                _progressHandler = new ProgressbarWindow(false);
            }

            _progressHandler.ActionTitle = Resources.SetProgressBarWindow_ActionTitle;
            // One step per element while building nodes and one per node visited in
            // GetConnectedNodes while tagging; 40 selected elements give 80 steps.
            _progressHandler.TotalStepCount = _selectedElements.Count * 2;
            _progressHandler.IsIndeterminate = false;
        }

        /// <summary>
        ///     Collects the existing tags of the current view. Tags of the selected elements and spot elevations
        ///     referencing them are stored in the "OldTags" prop
        /// </summary>
        private void FilterOldTags()
        {
            // The lookup is built from every tag category in the view before narrowing to selected
            // elements. Only OldTags is limited to tags whose tagged element is in the selection.
            var mechanicalTagsCategories = ElementTypeRepository.GetTagsCategories();
            var filter = new ElementMulticategoryFilter(mechanicalTagsCategories);

            // The view-scoped collector can yield elements that are visible rather than owned, so
            // the OwnerViewId check keeps only tags belonging to ActiveViewId.
            var independentTags = new FilteredElementCollector(_document, ActiveViewId)
                .WherePasses(filter)
                .WhereElementIsNotElementType()
                .OfClass(typeof(IndependentTag))
                .Cast<IndependentTag>()
                .Where(e => e.OwnerViewId == ActiveViewId)
                .ToList();

            _independentTagsLookup = independentTags.ToLookup(t => t.TaggedLocalElementId.IntegerValue);

            independentTags = independentTags.Where(it => _selectedElements.Contains(it.TaggedLocalElementId))
                .ToList();

            OldTags = new HashSet<ElementId>(independentTags.Select(it => it.Id));
            var spotDimensions = new FilteredElementCollector(_document, ActiveViewId)
                .WhereElementIsNotElementType()
                .OfCategory(BuiltInCategory.OST_SpotElevations)
                .OfClass(typeof(SpotDimension))
                .Cast<SpotDimension>()
                .Where(e => e.OwnerViewId == ActiveViewId).ToList();


            // A spot elevation is counted as old as soon as any one of its references points to a
            // selected element. The break stops checking its remaining references.
            foreach (var spotDimension in spotDimensions)
            {
                var references = spotDimension.References;
                foreach (Reference reference in references)
                {
                    if (_selectedElements.Contains(reference.ElementId))
                    {
                        OldTags.Add(spotDimension.Id);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the UI selection with the given ids and refreshes the view so the new highlight
        /// shows.
        /// </summary>
        private void SelectElement(List<ElementId> elementIds)
        {
            var selection = _uiDocument.Selection;

            selection.SetElementIds(elementIds);

            _uiDocument.RefreshActiveView();
        }

        /// <summary>
        /// Node building runs on a background task with Parallel.ForEach. The calling thread only
        /// polls progress, because updating the progress bar from parallel workers froze the
        /// application.
        /// </summary>
        private void BuildGraphFromSelectedElements()
        {
            var counter = 0;

            _progressHandler.ActionTitle = Resources.BuildGraphProgressAcionTitle;
            var completed = false;
            var task = Task.Factory.StartNew(() =>
            {
                Parallel.ForEach(_selectedElements, elementId =>
                {
                    var currentElement = _document.GetElement(elementId);

                    var node = BuildNode(currentElement);

                    if (node != null)
                    {
                        _lockObject.EnterWriteLock();
                        try
                        {
                            _allNodes.Add(node);
                        }
                        finally
                        {
                            _lockObject.ExitWriteLock();
                        }
                    }

                    // Counts nodes built since the last poll. The polling loop forwards this count
                    // to the progress bar and resets it to zero.
                    counter++;

                    _progressHandler.CancellationToken.Token.ThrowIfCancellationRequested();
                });
                completed = true;
            });

            // Doing this to update progress bar.
            // Parallel task update progress bar make application freeze
            do
            {
                Thread.Sleep(100);
                _progressHandler.IncrementProgress(counter);
                _progressHandler.CancellationToken.Token.ThrowIfCancellationRequested();
                counter = 0;
            } while (!completed && !task.IsCompleted);
            _progressHandler.CancellationToken.Token.ThrowIfCancellationRequested();
            // Rethrows whatever the worker task failed with, so cancellation or errors inside the
            // parallel loop reach the caller.
            task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Keeps nodes with zero or one distinct neighbour as preferred start points. For a
        /// straight run A-B-C, A and C are kept and B, with two neighbours, is not.
        /// </summary>
        private void TrimNodes()
        {
            _trimmedNodes = new List<Node>();
            foreach (var node in _allNodes)
            {
                var connectedNodes = GetConnectedNodes(node);

                if (connectedNodes.Count <= 1)
                    _trimmedNodes.Add(node);
            }
        }

        /// <summary>
        /// Builds a node whose edges point to neighbouring selected mechanical elements reached
        /// through connected connectors. Edge children are new standalone Node objects, which is
        /// why callers resolve them back through TrimmedNode.
        /// </summary>
        private Node BuildNode(Element element)
        {
            var node = new Node(element.Id) {Alignment = GetElementAlignment(element)};
            node.Connectors = element.GetPhysicalConnectors();
            // Elements without physical connectors become nodes with no edges and no
            // ConnectorSize.
            if(node.Connectors == null)
                return node;

            var validConnectorsToTag = new List<Connector>();

            // A neighbour is kept only if its connector type is valid, it is not the element
            // itself, it is selected, and its category is a mechanical category.
            foreach (var connector in node.Connectors.Where(c => c.IsConnected))
            {
                foreach (Connector connectedTo in connector.AllRefs)
                {
                    if (!IsValidConnectorType(connectedTo.ConnectorType)) continue;
                    if (connectedTo.Owner.Id == element.Id) continue;
                    if (!_selectedElements.Contains(connectedTo.Owner.Id)) continue;
                    if (!MechanicalElementsCategories.Contains((BuiltInCategory) connectedTo.Owner.Category.Id.IntegerValue)) continue;
                    validConnectorsToTag.Add(connectedTo);
                }
            }

            // Parallel neighbours come first, and a neighbour reached through several connectors
            // gets a single edge.
            foreach (var duct in SortValidConnector(validConnectorsToTag, node))
            {
                if(node.Edges.Any(e => e.Child.ElementId.IntegerValue == duct.Owner.Id.IntegerValue)) continue;
                var connectedNode = new Node(duct.Owner.Id) {Alignment = GetElementAlignment(duct.Owner), ConnectorSize = GetConnectorSize(duct)};
                node.AddEdge(connectedNode);
            }

            // The node's size is the smallest diameter among valid neighbour connectors, or the
            // default when there are none. FindNextNode uses it to choose the first start node.
            node.ConnectorSize = validConnectorsToTag.Select(GetConnectorSize).OrderBy(cs => cs.Diameter).FirstOrDefault();


            return node;
        }

        private List<Connector> SortValidConnector(List<Connector> connectors, Node node)
        {
            // OrderByDescending on the bool places parallel neighbours first, and the stable sort
            // keeps the original order within each group.
            return connectors.OrderByDescending(c => IsParallel(node.Alignment, GetElementAlignment(c.Owner))).ToList();
        }

        /// <summary>
        /// Two alignments count as parallel when their underlying integer values have the same
        /// parity. Which members pair up therefore depends on the values declared in the Alignments
        /// enum.
        /// </summary>
        private bool IsParallel(ElementAlignment a, ElementAlignment b)
        {
            return ((int) a) % 2 == ((int) b) % 2;
        }

        /// <summary>
        /// Curve-located elements are checked first, then family instances, then fabrication parts.
        /// Anything else defaults to Horizontal.
        /// </summary>
        private ElementAlignment GetElementAlignment(Element element)
        {
            if (element.Location is LocationCurve locationCurve) return GetElementAlignment(locationCurve);
            if (element is FamilyInstance familyInstance) return GetElementAlignment(familyInstance);
            if (element is FabricationPart fabricationPart) return GetElementAlignment(fabricationPart);

            return ElementAlignment.Horizontal;
        }

        /// <summary>
        /// Arcs, splines and other non-line curves turn into a null line here, which the line
        /// overload reports as Horizontal.
        /// </summary>
        private ElementAlignment GetElementAlignment(LocationCurve locationCurve)
        {
            var line = locationCurve?.Curve as Line;

            return GetElementAlignment(line);
        }

        /// <summary>
        /// A fabrication part with exactly two connectors is judged by the line between them. Any
        /// other part is judged by its transform.
        /// </summary>
        private ElementAlignment GetElementAlignment(FabricationPart fabricationPart)
        {
            var connectorPair = fabricationPart.GetPhysicalConnectors();

            if (connectorPair.Count == 2)
            {
                var line = Line.CreateBound(connectorPair[1].Origin, connectorPair[0].Origin);
                return GetElementAlignment(line);
            }

            var transform = fabricationPart.GetTransform();
            return GetElementAlignment(transform);
        }

        /// <summary>
        /// Only this overload can return the Absolute alignments. The direction must lie within the
        /// 0.005 precision of exactly parallel to the view's up or right direction.
        /// </summary>
        private ElementAlignment GetElementAlignment(Line l1)
        {
            var direction = GetProjectedVec(l1);

            if (direction == null) return ElementAlignment.Horizontal;

            #region Absolute Orientation

            var precision = 0.005;
            var upDirection = _view.UpDirection;
            double parallelizeAbs = Math.Abs(direction.Normalize().DotProduct(upDirection));

            if (parallelizeAbs.IsAlmostEqual(1.0, precision)) return ElementAlignment.AbsoluteVertical;

            var rightDirection = _view.RightDirection;

            parallelizeAbs = Math.Abs(direction.Normalize().DotProduct(rightDirection));

            if (parallelizeAbs.IsAlmostEqual(1.0, precision)) return ElementAlignment.AbsoluteHorizontal;

            #endregion

            #region Relative Orientation

            // Otherwise the angle to the right direction, measured about the view direction, is
            // folded into 0–180 and rounded. Rounded values 0–45 and 135–180 give Horizontal, and
            // 46–134 give Vertical. For example, 100° gives Vertical and 200° folds to 20°, giving
            // Horizontal.
            var angle = direction.AngleOnPlaneTo(_view.RightDirection, _view.ViewDirection);
            var degrees = angle * 180 / Math.PI;
            degrees = Math.Round(Math.Abs(degrees % 180), 0);
            if (degrees >= 0 && degrees <= 45)
                return ElementAlignment.Horizontal;
            if (degrees > 45 && degrees < 135)
                return ElementAlignment.Vertical;

            return ElementAlignment.Horizontal;

            #endregion
        }

        /// <summary>
        /// Returns null for a null line. Otherwise it returns the line's direction, mapped through
        /// _viewTransform when _viewIsMetric is set.
        /// </summary>
        private XYZ GetProjectedVec(Line l)
        {
            if (l == null) return null;
            var direction = l.Direction;
            if (_viewIsMetric) direction = _viewTransform.OfVector(direction);
            return direction;
        }

        private bool IsViewPlanMetric(View view)
        {
            var parameter = view.get_Parameter(BuiltInParameter.VIEWER_SCALE_DISPLAY_UNITS);
            return parameter != null && parameter.HasValue && parameter.AsInteger() == 1;
        }

        private ElementAlignment GetElementAlignment(FamilyInstance familyInstance)
        {
            if (familyInstance == null) return ElementAlignment.Horizontal;

            return GetElementAlignment(familyInstance.GetTransform());
        }

        /// <summary>
        /// Uses the transform's BasisX with the same 45/135 degree bands as the line overload.
        /// Family instances and fabrication parts without two connectors therefore only ever get
        /// Horizontal or Vertical.
        /// </summary>
        private ElementAlignment GetElementAlignment(Transform trf)
        {
            var viewDir = _view.ViewDirection;
            var rightDir = _view.RightDirection;
            var angle = trf.BasisX.AngleOnPlaneTo(rightDir, viewDir);
            var degrees = angle * 180 / Math.PI;
            degrees = Math.Round(Math.Abs(degrees % 180), 0);


            if (degrees >= 0 && degrees <= 45)
                return ElementAlignment.Horizontal;
            if (degrees > 45 && degrees < 135)
                return ElementAlignment.Vertical;

            return ElementAlignment.Horizontal;
        }

        /// <summary>
        ///     Find any element with valid connector
        /// </summary>
        /// <returns>Next node in the graph</returns>
        private Node FindNextNode()
        {
            Element element = null;

            return FindNextNode(element);
        }

        /// <summary>
        /// Tags run after run inside one transaction. Each new start node is the unprocessed node
        /// nearest to the last node of the previous run. If an exception such as cancellation
        /// escapes before Commit, disposing the uncommitted transaction rolls back every tag
        /// placed.
        /// </summary>
        private void TagAllElements()
        {
            _processedElements = new HashSet<int>();

            var startNode = FindNextNode();

            _progressHandler.ActionTitle = Resources.SetTagsProgressAcionTitle;
            using (var trans = new Transaction(_document, "Assign New Tags"))
            {
                trans.Start("Assign New Tags");

                // Ends when FindNextNode returns null. Each pass marks at least its start node as
                // processed, so the loop cannot revisit a node.
                while(startNode != null)
                {
                    var allConnectedNodes = GetConnectedNodes(startNode, true);
                    var lastConnectedNode = allConnectedNodes.LastOrDefault();
                    var lastNodeElement = lastConnectedNode != null ? _document.GetElement(lastConnectedNode.ElementId) : null;
                    startNode = FindNextNode(lastNodeElement);
                }

                trans.Commit();
            }
        }

        /// <summary>
        /// Depth-first walk that marks each visited node as processed. The first unprocessed
        /// neighbour's subtree continues the run and is appended to the result. Every later
        /// neighbour is a branch, walked with tag set to true so it is tagged as its own run and
        /// left out of this list.
        /// </summary>
        private List<Node> GetConnectedNodes(Node node, bool tag = false)
        {
            _processedElements.Add(node.ElementId.IntegerValue);
            _progressHandler.IncrementProgress(1);
            _progressHandler.CancellationToken.Token.ThrowIfCancellationRequested();
            var returnList = new List<Node> {node};
            var connectedNodes = GetConnectedNodes(node);

            // For neighbours B and C of node A: B is walked untagged and gives [A, B, …], while C
            // is tagged separately. A neighbour with no node in _allNodes is skipped without
            // counting as the first one.
            var jumpToNextConnectedNode = false;
            foreach (var nodeId in connectedNodes)
            {
                if (_processedElements.Contains(nodeId)) continue;

                var connectedNode = TrimmedNode(nodeId);
                if (connectedNode == null) continue;

                var allConnectedNodes = GetConnectedNodes(connectedNode, jumpToNextConnectedNode);

                if (!jumpToNextConnectedNode)
                    returnList.AddRange(allConnectedNodes);

                jumpToNextConnectedNode = true;
            }


            // Only a call made with tag set to true places annotations, so branch runs are tagged
            // before the run that contains them.
            if (tag)
            {
                AssignTags(returnList);
                AssignSpotElevations(returnList);
            }

            return returnList;
        }

        /// <summary>
        /// Does nothing unless the spot elevation setting has a value and at least one family type
        /// is selected. Points from the enabled rules are merged, and Distinct drops repeats as
        /// SpotElevationPoint equality defines them.
        /// </summary>
        private void AssignSpotElevations(List<Node> nodes)
        {
            var spotElevationSetting = _settingTemplate.SpotElevationSettingModel;
            if (!spotElevationSetting.ContainsValue) return;

            var selectedFamilyTypes = spotElevationSetting.SelectedFamilyTypes;
            if (selectedFamilyTypes == null || !selectedFamilyTypes.Any()) return;

            var spotElevationPoints = new List<SpotElevationPoint>();
            if (spotElevationSetting.DirectionRule) spotElevationPoints.AddRange(GetDirectionRulePoints(nodes));
            if (spotElevationSetting.RouteRule) spotElevationPoints.AddRange(GetRouteRulePoints(nodes));
            if (spotElevationSetting.DistanceRule) spotElevationPoints.AddRange(GetDistanceRulePoints(nodes));

            foreach (var spotElevationPoint in spotElevationPoints.Distinct())
            {
                var spotElevation = CreateSpotElevation(spotElevationPoint);
                if (spotElevation != null) NewTags.Add(spotElevation.Id);
            }
        }

        /// <summary>
        /// Places points every distance along curve elements of the selected families, in run
        /// order. The leftover length carries across elements so spacing continues over joints. A
        /// zero distance returns no points.
        /// </summary>
        private List<SpotElevationPoint> GetDistanceRulePoints(List<Node> nodes)
        {
            var points = new List<SpotElevationPoint>();
            var selectedFamilyTypes = _settingTemplate.SpotElevationSetting.SelectedFamilyTypes;
            var distance = _settingTemplate.SpotElevationSetting.DistanceRuleValue;
            if (distance == 0) return points;

            var remainingDistance = 0d;
            foreach (var node in nodes)
            {
                var element = _document.GetElement(node.ElementId);
                var familyName = GeneralMethods.GetFamilyName(element);
                if (!(element.Location is LocationCurve locationCurve) || !selectedFamilyTypes.Contains(familyName)) continue;

                var curve = locationCurve.Curve;
                var length = curve.Length;
                // With distance 10 and a first element of length 25, points fall at 10 and 20, and
                // 5 is carried over. On the next element the first point then falls at 10 − 5 = 5.
                var position = distance - remainingDistance;
                while (position <= length)
                {
                    var parameter = position / length;
                    var point = curve.Evaluate(parameter, true);
                    points.Add(new SpotElevationPoint {ElementId = element.Id, RefPoint = point});
                    remainingDistance = 0;
                    position += distance;
                }

                // This is the length from the last point placed to the element's end. If no point
                // fit on this element, it equals the previous carry plus this element's length.
                remainingDistance = length + distance - position;
                if (remainingDistance <= 0) remainingDistance = 0;
            }

            return points;
        }

        /// <summary>
        /// Marks only the first and last nodes of the run whose family is selected. A single
        /// matching node yields one point.
        /// </summary>
        private List<SpotElevationPoint> GetRouteRulePoints(List<Node> nodes)
        {
            if (nodes.Count == 0) return new List<SpotElevationPoint>();

            var selectedFamilyTypes = _settingTemplate.SpotElevationSetting.SelectedFamilyTypes;
            var validNodes = new List<Node>();
            foreach (var node in nodes)
            {
                var element = _document.GetElement(node.ElementId);
                var familyName = GeneralMethods.GetFamilyName(element);
                if (selectedFamilyTypes.Contains(familyName)) validNodes.Add(node);
            }

            if (validNodes.Count == 0) return new List<SpotElevationPoint>();

            var points = new List<SpotElevationPoint>();
            var firstNode = validNodes.First();
            // Uses the first unconnected connector as the route end. When none exists, RefPoint
            // stays null and CreateSpotElevation falls back to the curve's start.
            var firstConnector = firstNode.Connectors?.FirstOrDefault(c => !c.IsConnected);
            points.Add(new SpotElevationPoint {ElementId = firstNode.ElementId, RefPoint = firstConnector?.Origin});

            if (validNodes.Count == 1) return points;

            var lastNode = validNodes.Last();
            var lastConnector = lastNode.Connectors?.FirstOrDefault(c => !c.IsConnected);
            points.Add(new SpotElevationPoint {ElementId = lastNode.ElementId, RefPoint = lastConnector?.Origin});

            return points;
        }

        /// <summary>
        /// Adds a point wherever a selected-family node's alignment differs from the previous
        /// selected-family node's. The first such node always qualifies because _prevAlignment
        /// starts as null.
        /// </summary>
        private List<SpotElevationPoint> GetDirectionRulePoints(List<Node> nodes)
        {
            _prevAlignment = null;
            Element previousElement = null;
            var points = new List<SpotElevationPoint>();
            var selectedFamilyTypes = _settingTemplate.SpotElevationSetting.SelectedFamilyTypes;

            foreach (var node in nodes)
            {
                var element = _document.GetElement(node.ElementId);
                var familyName = GeneralMethods.GetFamilyName(element);
                if (!selectedFamilyTypes.Contains(familyName)) continue;

                var alignment = node.Alignment;
                if (alignment != _prevAlignment)
                {
                    if (previousElement == null)
                    {
                        var openConnector = node.Connectors?.FirstOrDefault(c => !c.IsConnected);
                        points.Add(new SpotElevationPoint {ElementId = node.ElementId, RefPoint = openConnector?.Origin});
                    }
                    else
                    {
                        // For a change of direction, the point is the new node's connector nearest
                        // the previous element's curve midpoint, which is the connector at their
                        // shared joint.
                        var previousMiddlePoint = (previousElement.Location as LocationCurve)?.Curve.Evaluate(0.5, true);
                        var closestConnector = node.Connectors?.OrderBy(c => c.Origin.DistanceTo(previousMiddlePoint)).FirstOrDefault();
                        points.Add(new SpotElevationPoint {ElementId = node.ElementId, RefPoint = closestConnector?.Origin});
                    }
                }

                _prevAlignment = alignment;
                previousElement = element;
            }

            return points;
        }

        /// <summary>
        /// Only curve-located elements get a spot elevation. The leader bends 3 units up and 1
        /// right of the origin and ends 3 up and 3 right, in Revit's internal length units. Any
        /// failure is logged and returns null so the run continues.
        /// </summary>
        private Element CreateSpotElevation(SpotElevationPoint spotElevationPoint)
        {
            try
            {
                var element = _document.GetElement(spotElevationPoint.ElementId);
                if (!(element.Location is LocationCurve locationCurve)) return null;

                var upDirection = _view.UpDirection;
                var rightDirection = _view.RightDirection;
                var origin = spotElevationPoint.RefPoint ?? locationCurve.Curve.Evaluate(0, true);
                var bend = origin.Add(upDirection * 3 + rightDirection);
                var end = origin.Add(upDirection * 3 + rightDirection * 3);
                var reference = new Reference(element);

                return _document.Create.NewSpotElevation(_view, reference, origin, bend, end, origin, true);
            }
            catch (Exception e)
            {
                Log.Error(e, "Spot elevation could not be created");
                return null;
            }
        }

        /// <summary>
        /// Combines tags on the element itself with tags on its lining and insulation. The ILookup
        /// indexer returns an empty sequence for ids with no tags.
        /// </summary>
        private List<IndependentTag> CollectTags(Element element)
        {
            var tags = _independentTagsLookup[element.Id.IntegerValue].ToList();
            foreach (var relatedId in GetLiningAndInsulationIds(element))
            {
                var relatedTags = _independentTagsLookup[relatedId.IntegerValue].ToList();
                tags.AddRange(relatedTags);
            }

            return tags;
        }

        /// <summary>
        /// Lining and insulation are only looked up for categories in MechanicalElementsLookup that
        /// define the matching model. An ArgumentException from the lookup is treated as none
        /// applied.
        /// </summary>
        private List<ElementId> GetLiningAndInsulationIds(Element element)
        {
            var ids = new List<ElementId>();
            var category = (BuiltInCategory) element.Category.Id.IntegerValue;
            if (!ElementTypeRepository.MechanicalElementsLookup.TryGetValue(category, out var mechanicalElement))
                return ids;

            if (mechanicalElement.LiningModel != null)
            {
                try
                {
                    ids.AddRange(InsulationLiningBase.GetLiningIds(_document, element.Id));
                }
                catch (Autodesk.Revit.Exceptions.ArgumentException)
                {
                    // No Lining is applied
                }
            }

            if (mechanicalElement.InsulationModel != null)
            {
                try
                {
                    ids.AddRange(InsulationLiningBase.GetInsulationIds(_document, element.Id));
                }
                catch (Autodesk.Revit.Exceptions.ArgumentException)
                {
                    // No Insulation is applied
                }
            }

            return ids;
        }

        /// <summary>
        /// Uses the primary view's id when this view has a primary view, that is, when
        /// GetPrimaryViewId returns a positive id. Otherwise it uses the view's own id.
        /// </summary>
        private ElementId ActiveViewId => _view.GetPrimaryViewId().IntegerValue > 0 ? _view.GetPrimaryViewId() : _view.Id;

        /// <summary>
        /// Tags every node of one run, grouping placed tags by tag type id in run order. Afterwards
        /// it thins each group whose tag symbol has a positive AlternateDistance.
        /// </summary>
        private void AssignTags(List<Node> nodes)
        {
            var independentTagsByLocationDictionary = new Dictionary<int, List<PlacedTag>>();
            _prevAlignment = null;
            _duplicateTagLocationChecker = new DuplicateTagLocationChecker();

            foreach (var node in nodes)
            {
                AssignTags(node, independentTagsByLocationDictionary);
            }

            var tagSymbols = _settingTemplate.TagSymbols.Where(t => t.TagPosition.AlternateDistance > 0);

            foreach (var tagSymbol in tagSymbols)
            {
                var eId = tagSymbol.TagSymbol.Id;

                if (!independentTagsByLocationDictionary.ContainsKey(eId.IntegerValue)) continue;

                DestroyAlternateTags(independentTagsByLocationDictionary[eId.IntegerValue], tagSymbol.TagPosition.AlternateDistance);
            }
        }

        /// <summary>
        /// counter measures how long a stretch of identical tag texts has lasted. A tag is kept
        /// only when counter modulo alternateDistance + 1 equals 1, and tags at a change of text
        /// reset counter to 1 and are kept.
        /// </summary>
        private void DestroyAlternateTags(List<PlacedTag> independentTagsByLocation, int alternateDistance)
        {
            var counter = 0;
            var alternateDistanceBy2 = alternateDistance + 1;

            var previousTagText = string.Empty;

            // With alternateDistance 2 and five tags all reading "A", counter runs 1, 2, 3, 4, 5,
            // so the tags at indices 0 and 3 are kept and the other three are deleted.
            // Pre-existing tags in the group are deleted too.
            for (var index = 0; index < independentTagsByLocation.Count; index++)
            {
                var currentTagText = GetTagText(independentTagsByLocation[index].Tag as IndependentTag);

                var nextTagText = index < independentTagsByLocation.Count - 1
                    ? GetTagText(independentTagsByLocation[index + 1].Tag as IndependentTag)
                    : currentTagText;

                if(currentTagText == previousTagText && currentTagText == nextTagText)
                    counter++; 
                else 
                    counter = 1;

                var independentTag = independentTagsByLocation[index];

                if (counter % alternateDistanceBy2 != 1)
                {
                    DestroyTag(independentTag.Tag);
                }
                
                previousTagText = currentTagText;
            }
        }

        /// <summary>
        /// Only absolute alignments overwrite _prevAlignment, so it holds the last absolute
        /// alignment seen in the run.
        /// </summary>
        private void AssignTags(Node node, Dictionary<int, List<PlacedTag>> independentTagsByLocation)
        {
            var element = _document.GetElement(node.ElementId);

            if (element == null) return;

            var alignment = node.Alignment;

            if (alignment == ElementAlignment.AbsoluteVertical || alignment == ElementAlignment.AbsoluteHorizontal)
            {
                _prevAlignment = alignment;
            }

            var elementCategory = element.Category.Id.IntegerValue;

            //checking if a tag can be used for selected element
            var tagsForElement = _settingTemplate.TagSymbols.Where(tagSymbol => tagSymbol.TagPosition.ElementCategoryId == elementCategory).ToList();
            
            if (!tagsForElement.Any()) return;

            var existingTags = CollectTags(element);

            foreach (var tagSymbol in tagsForElement)
            {
                var tagPosition = tagSymbol.TagPosition;
                if (!ValidatePosition(element, tagPosition)) continue;

                var tagType = tagSymbol.TagSymbol;
                if (tagType == null) continue;

                // Processing of this tag symbol continues only when IsLocationCollide returns
                // true.
                if(!_duplicateTagLocationChecker.IsLocationCollide(element, tagPosition)) continue;
                var refPoint = GetPosition(element, tagPosition);

                if (refPoint == null) continue;
                var tagOrientation = TagOrientation.Horizontal;
                // Auto rotation turns the tag vertical when the element is AbsoluteVertical, or
                // the last absolute alignment was vertical, or the element is Vertical with no
                // absolute alignment seen yet. For a run of AbsoluteVertical, Vertical,
                // AbsoluteHorizontal, Vertical, this gives V, V, H, H.
                if (tagPosition.TagRotation == TagRotationSetting.Auto)
                {
                    if (alignment == ElementAlignment.AbsoluteVertical)
                    {
                        tagOrientation = TagOrientation.Vertical;
                    }
                    else if (_prevAlignment == ElementAlignment.AbsoluteVertical || (alignment == ElementAlignment.Vertical && _prevAlignment == null))
                    {
                        tagOrientation = TagOrientation.Vertical;
                    }
                }
                else
                {
                    tagOrientation = tagPosition.TagRotation == TagRotationSetting.Vertical ? TagOrientation.Vertical : TagOrientation.Horizontal;
                }

                var predicate = new Func<IndependentTag, bool>(t => t.GetTypeId().IntegerValue == tagType.Id.IntegerValue);
                // An existing tag of the same type on the element, its lining or its insulation is
                // reused instead of creating a new one.
                Element oldTag = existingTags.FirstOrDefault(predicate);
                var isOldTag = oldTag != null;

                if (!isOldTag)
                {
                    oldTag = CreateTag(element, tagOrientation, refPoint, tagType);
                    if (oldTag == null) continue;
                    NewTags.Add(oldTag.Id);
                }

                // Tags of symbols without an alternate distance are never recorded, so
                // DestroyAlternateTags cannot remove them.
                if(tagPosition.AlternateDistance == 0) continue;
                if (!independentTagsByLocation.ContainsKey(tagType.Id.IntegerValue)) independentTagsByLocation.Add(tagType.Id.IntegerValue, new List<PlacedTag>());
                independentTagsByLocation[tagType.Id.IntegerValue].Add(new PlacedTag {Tag = oldTag, IsOldTag = isOldTag});
            }
        }

        /// <summary>
        /// The tag symbol applies only if all six conditions accept the element.
        /// </summary>
        private bool ValidatePosition(Element element, TagPosition tagPosition)
        {
            var conditions = ValidationConditions(tagPosition);

            return conditions.TrueForAll(condition => condition.Validate(element));
        }

        private List<IElementCondition> ValidationConditions(TagPosition tagPosition)
        {
            return new List<IElementCondition>
            {
                new TagVisibility(tagPosition, _view),
                new VerticalUpTagRule(tagPosition),
                new VerticalDownTagRule(tagPosition),
                new AllowDuplicateTagsRule(tagPosition),
                new DuplicateTagRule(tagPosition),
                new ElementCategoryIsSelectedRule(tagPosition, _document)
            };
        }

        private bool IsModelCurveElement(Element element)
        {
            return element.Category.Id.IntegerValue != -2008013;
        }

        /// <summary>
        /// Drops the id from both tracking sets before deleting, so neither set keeps an id of a
        /// deleted element.
        /// </summary>
        private void DestroyTag(Element tag)
        {
            if (NewTags.Contains(tag.Id)) NewTags.Remove(tag.Id);
            if (OldTags.Contains(tag.Id)) OldTags.Remove(tag.Id);

            _document.Delete(tag.Id);
        }

        /// <summary>
        /// The target is chosen by the tag type's category. Lining and insulation tag categories
        /// tag the element's lining or insulation, spaces and areas get their own tag kinds, and
        /// everything else is tagged directly. A missing lining or insulation leads to a null
        /// result, which AssignTags skips.
        /// </summary>
        private Element CreateTag(Element element, TagOrientation tagOrientation, XYZ point, FamilySymbol familySymbol)
        {
            var elementCategory = (BuiltInCategory) ((Element) familySymbol).Category.Id.IntegerValue;
            
            if (ElementTypeRepository.LiningTagsCategories.Contains(elementCategory))
            {
                var liningElement = GetLining(element);
                return CreateIndependentTag(liningElement, tagOrientation, point, familySymbol);
            }

            if (ElementTypeRepository.InsulationTagCategories.Contains(elementCategory))
            {
                var insulationElement = GetInsulation(element);
                return CreateIndependentTag(insulationElement, tagOrientation, point, familySymbol);
            }

            if (element is Space space)
            {
                return CreateSpaceTag(space, point);
            }

            if (element is Area area)
            {
                return CreateAreaTag(area, point);
            }

            return CreateIndependentTag(element, tagOrientation, point, familySymbol);
        }

        /// <summary>
        /// Area tags are only placed in plan views. The point's X and Y form the UV location.
        /// </summary>
        private Element CreateAreaTag(Area area, XYZ point)
        {
            var uvPoint = new UV(point.X, point.Y);
            if(_view is ViewPlan viewPlanArea)
                return _document.Create.NewAreaTag(viewPlanArea, area, uvPoint);
            return null;
        }

        /// <summary>
        /// Space tags ignore the configured orientation and tag type, and use only the point's X
        /// and Y.
        /// </summary>
        private Element CreateSpaceTag(Space space, XYZ point)
        {
            var uvPoint = new UV(point.X, point.Y);

            return _document.Create.NewSpaceTag(space, uvPoint, _view);
        }

        /// <summary>
        /// Returns the first insulation element. An ArgumentException from the id lookup gives null
        /// instead.
        /// </summary>
        private Element GetInsulation(Element element)
        {
            try
            {
                var liningId = InsulationLiningBase.GetInsulationIds(_document, element.Id).FirstOrDefault();
                var lining = _document.GetElement(liningId);
                return lining;
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException)
            {
                // No Insulation/Lining is applied
            }

            return null;
        }

        private Element GetLining(Element element)
        {
            try
            {
                var liningId = InsulationLiningBase.GetLiningIds(_document, element.Id).FirstOrDefault();
                var lining = _document.GetElement(liningId);
                return lining;
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException)
            {
                // No Insulation/Lining is applied
            }

            return null;
        }

        /// <summary>
        /// Uses multi-category mode when the tag type's category id is -2005022, and category mode
        /// otherwise. The tag is placed without a leader.
        /// </summary>
        private IndependentTag CreateIndependentTag(Element element, TagOrientation tagOrientation, XYZ point, FamilySymbol familySymbol)
        {
            if (element == null) return null;

            var elementCategory = familySymbol.Category.Id.IntegerValue;

            var tagMode = elementCategory == -2005022 ? TagMode.TM_ADDBY_MULTICATEGORY : TagMode.TM_ADDBY_CATEGORY;
            var reference = new Reference(element);
            //setting this to True will also add leader to the tag and need further investigation on the position of the tag so we are ignoring it
            var independentTag = IndependentTag.Create(_document, _view.Id, reference, false, tagMode, tagOrientation, point);

            // Switches the new tag to the configured type after creation, since Create itself
            // receives no type.
            independentTag.ChangeTypeId(familySymbol.Id);

            return independentTag;
        }

        /// <summary>
        /// Line and Hermite spline curves are positioned by the relative setting, and any other
        /// curve kind yields null, so that tag is skipped. Point-located elements use their point,
        /// and fabrication parts without a location use their Origin.
        /// </summary>
        private XYZ GetPosition(Element element, TagPosition tagPosition)
        {
            XYZ refPoint = null;
            if (element.Location is LocationCurve locationCurve)
            {
                var curve = locationCurve.Curve;
                switch (curve)
                {
                    case Line l:
                        refPoint = SetRelativeTagPosition(element, tagPosition, l);
                        break;
                    case HermiteSpline h:
                        refPoint = SetRelativeTagPosition(element, tagPosition, h);
                        break;
                }
            }
            else if (element.Location is LocationPoint locationPoint)
            {
                refPoint = locationPoint.Point;
            }
            else if (element is FabricationPart fabricationPart)
            {
                refPoint = fabricationPart.Origin;
            }

            return refPoint;
        }

        /// <summary>
        /// Picks a control point by index from RelativePosition.X, clamped to the valid range. With
        /// 5 control points, X = 0.5 gives index 2, and X = 1.0 gives 5, clamped to 4.
        /// </summary>
        private XYZ SetRelativeTagPosition(Element element, TagPosition tagPosition, HermiteSpline spline)
        {
            if (spline.ControlPoints.Count == 0) return null;
            var relativePosition = spline.ControlPoints.Count * tagPosition.RelativePosition.X;
            if (relativePosition < 0) relativePosition = 0;
            if (relativePosition >= spline.ControlPoints.Count) relativePosition = spline.ControlPoints.Count - 1;

            return spline.ControlPoints[(int) relativePosition];
        }

        /// <summary>
        /// ComputeRawParameter turns the normalized RelativePosition.X into the line's raw
        /// parameter before evaluation.
        /// </summary>
        private XYZ SetRelativeTagPosition(Element element, TagPosition tagPosition, Line line)
        {
            if (line == null) return null;
            var relativePosition = line.ComputeRawParameter(tagPosition.RelativePosition.X);
            var point = line.Evaluate(relativePosition, false);

            var offsetValue = 0;

            var offsetVector = XYZ.BasisZ.Multiply(offsetValue);

            if (_view is ViewPlan)
            {
                var direction = line.Direction;
                var crossProduct = direction.FlattenVec().CrossProduct(XYZ.BasisZ);
                offsetVector = crossProduct.Multiply(offsetValue);
            }

            return point.Add(offsetVector);
        }

        /// <summary>
        /// Returns the distinct ids of a node's edge targets plus every node in _allNodes that has
        /// an edge pointing back to it. Edges made in BuildNode can exist from one side only, and
        /// the reverse scan of all nodes makes the neighbour set symmetric.
        /// </summary>
        private List<int> GetConnectedNodes(Node node)
        {
            var connectedNodes = node?.Edges?.Select(n => n.Child.ElementId.IntegerValue).ToList();
            if (connectedNodes == null) return new List<int>();

            var edges = _allNodes.Where(n => n.Edges.Any(e => e.Child.ElementId.IntegerValue == node.ElementId.IntegerValue));
            connectedNodes.AddRange(edges.Select(n => n.ElementId.IntegerValue));
            return connectedNodes.Distinct().ToList();
        }

        /// <summary>
        /// Prefers unprocessed run ends from _trimmedNodes and falls back to any unprocessed node,
        /// as happens in closed loops. It returns null once every node is processed.
        /// </summary>
        private Node FindNextNode(Element element)
        {
            var availableNodes = _trimmedNodes.Where(n => _processedElements.Contains(n.ElementId.IntegerValue) == false).ToList();

            if (availableNodes.Any() == false) availableNodes = _allNodes.Where(n => _processedElements.Contains(n.ElementId.IntegerValue) == false).ToList();

            var location = Extensions.ElementExtensions.GetElementLocationPoint(element);

            // Without a reference element or its location point, the unprocessed node with the
            // largest connector diameter is chosen.
            if (element == null || location == null)
            {
                return availableNodes.OrderByDescending(n => n.ConnectorSize.Diameter).FirstOrDefault();
            }

            var closestNodeToOrigin = GetClosestNodeToTheOrigin(availableNodes, location);

            return closestNodeToOrigin ?? availableNodes.FirstOrDefault();
        }

        /// <summary>
        /// Linear scan for the nearest node. Nodes without a location point score double.MaxValue
        /// and can never win, so the result is null when none has a location.
        /// </summary>
        private Node GetClosestNodeToTheOrigin(List<Node> availableNodes, XYZ location)
        {
            Node closestNodeToOrigin = null;
            var smallestDistance = double.MaxValue;
            foreach (var n in availableNodes)
            {
                var ele = _document.GetElement(n.ElementId);
                var l = Extensions.ElementExtensions.GetElementLocationPoint(ele);
                var distance = l == null ? double.MaxValue : location.DistanceTo(l);
                if (distance < smallestDistance)
                {
                    smallestDistance = distance;
                    closestNodeToOrigin = n;
                }
            }

            return closestNodeToOrigin;
        }

        /// <summary>
        /// Resolves an integer element id to its node in _allNodes, not _trimmedNodes. It returns
        /// null when the id was never built.
        /// </summary>
        private Node TrimmedNode(int elementId)
        {
            return _allNodes.FirstOrDefault(n => n.ElementId.IntegerValue == elementId);
        }

        /// <summary>
        /// With an empty current selection, the user picks elements through ValidElementFilter, and
        /// an empty pick counts as cancelled. With a non-empty selection, invalid elements are
        /// silently dropped, and the result may be empty without an exception.
        /// </summary>
        public void SelectMechanicalElements()
        {
            try
            {
                var uiDocument = _uiDocument;
                var selection = uiDocument.Selection;

                var selectedElementIds = selection.GetElementIds();
                var filter = new ValidElementFilter(_document, false);

                if (!selectedElementIds.Any())
                {
                    _selectedElements = new HashSet<ElementId>();
                    var selectedElements = selection.PickObjects(ObjectType.Element, filter,
                        "Select Mechanical Equipments");
                    foreach (var selectedElement in selectedElements)
                        _selectedElements.Add(selectedElement.ElementId);

                    if (_selectedElements.Count == 0)
                        throw new OperationCanceledException();
                }
                else
                {
                    var validSelectedElements = selectedElementIds.Where(id => filter.AllowElement(_document.GetElement(id)));
                    _selectedElements = new HashSet<ElementId>(validSelectedElements);
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                throw new OperationCanceledException();
            }
        }

        /// <summary>
        /// Also disposes a progress handler injected by the caller, not only one created in
        /// SetProgressBarWindow.
        /// </summary>
        public void Dispose()
        {
            _progressHandler?.Dispose();
        }

        /// <summary>
        /// Pairs a placed or reused tag with whether it already existed before this run.
        /// </summary>
        private class PlacedTag
        {
            public Element Tag { get; set; }

            public bool IsOldTag { get; set; }
        }
    }
}
