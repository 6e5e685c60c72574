/*
 * Backs the schematic tool window for a Revit MEP system. It turns the Schematic model into an
 * element graph, lays that graph out as a tree projection and draws it on a canvas with any active
 * parameter overlays. It also exposes the commands the view binds to. Update is the central path:
 * it rebuilds the graph, layout, parameter provider and active parameter list, then calls
 * RenderProjection. rootNode, elementGraph, _projection and parameterRepository are only assigned
 * by Update, so most commands depend on it having run. Changes to the Revit model go through
 * IExternalEvents raises, and runs for pressure calculations are built lazily and then reused.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RalviNix.RevitBox.Mvvm;
using RalviNix.RevitBox.Mvvm.Interfaces;
using RalviNix.SchematicTools.Controls.Editors;
using RalviNix.SchematicTools.Exporters;
using RalviNix.SchematicTools.ExternalEvents;
using RalviNix.SchematicTools.Extensions;
using RalviNix.SchematicTools.Managers;
using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Models.Schematic.Actions;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Parameters;
using RalviNix.SchematicTools.Properties;
using RalviNix.SchematicTools.Views;
using BranchRouting;
using ExportProperties;
using Numerics;
using SchematicLayout;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using FlowDirection = RalviNix.SchematicTools.Models.FlowDirection;

namespace App.Spreadsheets
{
    internal class SchematicViewModel : BaseViewModel, IDocumentHolder
    {
        #region Delegates

        /// <summary>
        /// Signature used to ask the hosting window to change state; SetViewFlows passes
        /// WindowState.Minimized after raising the flow arrow event.
        /// </summary>
        public delegate void WindowStateHandler(WindowState state);

        #endregion

        #region Events

        /// <summary>
        /// Private multicast delegate rather than an event field, so subscribers attach through the
        /// two methods below; it is invoked null-conditionally, so having no subscriber is allowed.
        /// </summary>
        private WindowStateHandler _windowStateChanged;

        public void AddWindowStateChanged(WindowStateHandler handler)
        {
            _windowStateChanged += handler;
        }

        public void RemoveWindowStateChanged(WindowStateHandler handler)
        {
            _windowStateChanged -= handler;
        }

        #endregion
        
        #region PrivateFields

        /// <summary>
        /// Every command is created once in the constructor with the same error handler and exposed
        /// read-only through a matching property for binding.
        /// </summary>
        private readonly IRelayCommand _buildSchematicCommand;
        private readonly IRelayCommand _renderSchematicCommand;
        private readonly IRelayCommand _selectElementsCommand;
        private readonly IRelayCommand _selectRunCommand;
        private readonly IRelayCommand _exportGraphToExcelCommand;
        private readonly IRelayCommand _showSelectedElementsCommand;
        private readonly IRelayCommand _switchFlowDirectionCommand;
        private readonly IRelayCommand _parameterSelectedCommand;
        private readonly IRelayCommand _parameterDeletedCommand;
        private readonly IRelayCommand _showBranchLabelsCommand;
        private readonly IRelayCommand _updateParametersCommand;
        private readonly IRelayCommand _exportToDraftingViewCommand;
        private readonly IRelayCommand _saveActiveLinksCommand;
        private readonly IRelayCommand _showOn3DViewCommand;
        private readonly IRelayCommand _updateSchematicCommand;
        private readonly IRelayCommand _calculateAirflowCommand;
        private readonly IRelayCommand _calculateFrictionCommand;
        private readonly IRelayCommand _calculateVelocityCommand;
        private readonly IRelayCommand _calculatePressureDropCommand;
        private readonly IRelayCommand _setViewFlowsCommand;
        private readonly IRelayCommand _calculateSystemPerformanceCommand;
        private readonly IRelayCommand _exportRunToExcelCommand;
        /// <summary>
        /// Starts as an empty list so IsAnyElementSelected is false and ShowSelectedElementsCommand
        /// is disabled until something is selected.
        /// </summary>
        private IList<ISchematicNode> _selectedElements = new List<ISchematicNode>();
        private readonly Document _document;
        private readonly UIDocument _uiDocument;
        private readonly ISchematicRender _render;
        /// <summary>
        /// Holds the parameter overlays currently drawn on the canvas; RenderProjection clears it
        /// before redrawing, and OnUpdateParametersCommandClick reads its modified values.
        /// </summary>
        private readonly SchematicValueTracker _parameterController;
        private readonly RevitViewManager _viewManager;
        private readonly IExternalEvents _externalEvents;
        private readonly IMessageBox _messageService;
        private readonly LinkManager _linkManager;
        /// <summary>
        /// Replaced on each Update with a provider built from the cloned graph; it stays null until
        /// the first Update, which GetParametersForSuggestions guards against with a
        /// null-conditional call.
        /// </summary>
        internal ParameterSuggestionProvider parameterRepository;
        public ElementGraph elementGraph;
        public ISchematicNode rootNode;
        /// <summary>
        /// Layout produced by TreeSchematicLayout in Update; RenderProjection does nothing while
        /// this is null.
        /// </summary>
        private VisualSchematic _projection;
        /// <summary>
        /// Passed to the tree layout; the Threshold setter keeps it between 0.001 and 2.0.
        /// </summary>
        private double _threshold = 1.0;
        private readonly IEnumerable<IExportProperty> _exportRunProperties;
        private readonly IEnumerable<IExportProperty> _exportGraphProperties;
        /// <summary>
        /// Read when drawing arrows on the canvas and when raising flow arrow events in Revit;
        /// ToggleFlowDirection flips it between Forward and Backward.
        /// </summary>
        private FlowDirection _flowDirection = FlowDirection.Forward;
        private readonly string _buttonSetFlowInViewTooltip;
        private readonly IEnumerable<LinkFileModel> _linkFiles;
        /// <summary>
        /// Starts at -1; Update writes this value into SchematicModel.Indentation before building
        /// the graph, and RenderProjection copies the model's value back here.
        /// </summary>
        private int _indentation = -1;
        /// <summary>
        /// Stored as delegates so that each call asks RevitViewManager for the current views
        /// instead of fixing the list at construction.
        /// </summary>
        private readonly Func<IEnumerable<RevitViewModel>> _singleRunDraftingViews;
        private readonly Func<IEnumerable<RevitViewModel>> _mepSystemView3DViews;
        public ISuggestionProvider suggestionProvider;
        private readonly string _title;
        private readonly IEnumerable<IExportProperty> _runModelProperties;
        private Schematic _schematicModel;
        private bool _showFlowArrows;
        private bool _showParameterLabels;
        private bool _showFlowsInView;
        private readonly ObservableCollection<IElementParameter> _activeParameters;
        private IEnumerable<IExportProperty> _elementParameters;
        private int _maxIndentation = 0;
        /// <summary>
        /// Null until CalculateSystemPerformance first builds it from the current graph; Update
        /// does not clear it, so later calculations reuse the same runs.
        /// </summary>
        private List<MepSystemRunViewModel> _runs;
        private MepSystemRunViewModel _selectedRun;

        #endregion

        #region ConstructorAndEventHandlers

        /// <summary>
        /// Only stores dependencies and builds helpers and commands; no graph or layout exists
        /// until Update runs, so the canvas stays empty at first. render serves as the
        /// ISchematicRender and also feeds the SchematicValueTracker.
        /// </summary>
        public SchematicViewModel(Document document,
            IIssueHandler errorHandler,
            UIDocument uiDocument,
            Schematic schematic,
            RalviNix.SchematicTools.Views.Controls.SchematicCanvas render,
            IExternalEvents externalEvents,
            IMessageBox messageService)
        {
            _schematicModel = schematic;
            // The window title is the resource string, a colon and a space, then the schematic's
            // name.
            _title = Resources.SchematicToolWindowTitle + @": " + _schematicModel.Name;
            _document = document;
            _uiDocument = uiDocument;
            _render = render;
            _externalEvents = externalEvents;
            _messageService = messageService;
            _parameterController = new SchematicValueTracker(render);
            // Document returns _document, so this line and the LinkManager below rely on _document
            // having been assigned above.
            _viewManager = new RevitViewManager(Document);
            _singleRunDraftingViews = GetDraftViews;
            _mepSystemView3DViews = Get3DViews;

            _linkManager = new LinkManager(Document);
            // Link files are read once here; SaveActiveLinks later writes back this same sequence,
            // including any edits made to its items through the view.
            _linkFiles = _linkManager.GetAllLinkFiles();
            // The provider calls GetParametersForSuggestions on each query, so suggestions always
            // come from the parameterRepository built by the latest Update.
            suggestionProvider = new SuggestionProvider(GetParametersForSuggestions);
            _activeParameters = new ObservableCollection<IElementParameter>();

            _runModelProperties = new PropertyDescriptions().GetDescription<MepSystemSectionViewModel>(_uiDocument.Document.GetUnits());

            // Commands
            _buildSchematicCommand = new RelayCommand(Update,
                errorHandler);
            _renderSchematicCommand = new RelayCommand(RenderProjection,
                errorHandler);
            _selectElementsCommand = new RelayCommand<IList<ISchematicNode>>(SelectElementInRevit,
                errorHandler);
            _selectRunCommand = new RelayCommand<MepSystemRun>(SelectRun,
                errorHandler);
            _exportGraphToExcelCommand = new RelayCommand<ExportDocument>(ExportGraphToExcel,
                errorHandler);
            // Enabled only while IsAnyElementSelected is true; the SelectedElements setter raises
            // NotifyCanExecuteChanged so the button follows the selection.
            _showSelectedElementsCommand = new RelayCommand(ShowSelectedElements,
                IsAnyElementSelected,
                errorHandler);
            _switchFlowDirectionCommand = new RelayCommand(ToggleFlowDirection,
                errorHandler);
            _parameterSelectedCommand = new RelayCommand<IElementParameter>(ParameterSelected_OnClick,
                errorHandler);
            _parameterDeletedCommand = new RelayCommand<IElementParameter>(ParameterDeleted_OnClick,
                errorHandler);
            // This command and the four calculate commands below all go through
            // UpdateCalculations, which toggles one parameter type: the first press shows it, the
            // next press removes it.
            _showBranchLabelsCommand = new RelayCommand(
                () => UpdateCalculations<BranchLabelParameter>(), 
                errorHandler);
            _calculateAirflowCommand = new RelayCommand(
                () => UpdateCalculations<AirFlowParameter>(), 
                errorHandler);
            _calculateFrictionCommand = new RelayCommand(
                () => UpdateCalculations<FrictionLossParameter>(), 
                errorHandler);
            _calculateVelocityCommand = new RelayCommand(
                () => UpdateCalculations<VelocityParameter>(), 
                errorHandler);
            // Toggles the parameter found for the RoughnessSettings type, using the same
            // add-or-remove logic as the other calculate commands.
            _calculatePressureDropCommand = new RelayCommand(
                () => UpdateCalculations<RoughnessSettings>(), 
                errorHandler);
            _updateParametersCommand = new RelayCommand(OnUpdateParametersCommandClick,
                errorHandler);
            _exportToDraftingViewCommand = new RelayCommand<RevitViewModel>(ExportToDraftingView,
                errorHandler);
            _saveActiveLinksCommand = new RelayCommand(SaveActiveLinks, 
                errorHandler);
            _showOn3DViewCommand = new RelayCommand<RevitViewModel>(ShowOn3DView,
                errorHandler);
            _updateSchematicCommand = new RelayCommand(UpdateSchematic,
                errorHandler);            
            // Enabled only when the active Revit view is a floor plan; SetViewFlows repeats the
            // check and shows a message otherwise.
            _setViewFlowsCommand = new RelayCommand(
                SetViewFlows,
                () => Document.ActiveView.ViewType == ViewType.FloorPlan,
                errorHandler);

            // The tooltip is chosen once, from the active view at construction time, and is not
            // recomputed when the active view changes later.
            _buttonSetFlowInViewTooltip = SetViewFlowsCommand.CanExecute(null)
                ? Resources.ButtonSetFlowInViewTooltipActive
                : Resources.ButtonSetFlowInViewTooltipInactive;
            
            _calculateSystemPerformanceCommand = new RelayCommand(
                () => CalculateSystemPerformance(), 
                errorHandler);
            // Enabled only while a run is selected; the SelectedRun setter calls
            // NotifyCanExecuteChanged so the button updates.
            _exportRunToExcelCommand = new RelayCommand<ExportDocument>(ExportRunToExcel, 
                CanExportRunToExcel, 
                errorHandler);
            
            // Graph export columns are described from ExportUnitValueReader, while run export uses
            // MepSystemSectionViewModel, both in the document's units.
            _exportGraphProperties = new PropertyDescriptions().GetDescription<ExportUnitValueReader>(
                _uiDocument.Document.GetUnits());
            _exportRunProperties = new PropertyDescriptions().GetDescription<MepSystemSectionViewModel>(
                uiDocument.Document.GetUnits());
        }

        #endregion

        #region Properties

        public Document Document => _document;

        /// <summary>
        /// Each access returns a new lambda, and it reads SelectedElements when it is evaluated, so
        /// the command always checks the current selection.
        /// </summary>
        private Func<bool> IsAnyElementSelected => () => SelectedElements.Any();

        public IList<ISchematicNode> SelectedElements
        {
            get => _selectedElements;
            // Only assigning a new list notifies the command; adding to or removing from the
            // existing list in place does not.
            set
            {
                _selectedElements = value;
                ShowSelectedElementsCommand.NotifyCanExecuteChanged();
            }
        }

        public IRelayCommand BuildSchematicCommand => _buildSchematicCommand;

        public IRelayCommand RenderSchematicCommand => _renderSchematicCommand;

        public IRelayCommand SelectElementsCommand => _selectElementsCommand;

        public IRelayCommand SelectRunCommand => _selectRunCommand;

        public IEnumerable<IExportProperty> ExportRunProperties => _exportRunProperties;

        public IEnumerable<IExportProperty> ExportGraphProperties => _exportGraphProperties;

        public IRelayCommand ExportGraphToExcelCommand => _exportGraphToExcelCommand;

        public IRelayCommand ShowSelectedElementsCommand => _showSelectedElementsCommand;

        public IRelayCommand SwitchFlowDirectionCommand => _switchFlowDirectionCommand;

        public IRelayCommand ParameterSelectedCommand => _parameterSelectedCommand;

        public IRelayCommand ParameterDeletedCommand => _parameterDeletedCommand;

        public IRelayCommand ShowBranchLabelsCommand => _showBranchLabelsCommand;

        public IRelayCommand UpdateParametersCommand => _updateParametersCommand;

        public IRelayCommand ExportToDraftingViewCommand => _exportToDraftingViewCommand;

        public string ButtonSetFlowInViewTooltip => _buttonSetFlowInViewTooltip;

        public IEnumerable<LinkFileModel> LinkFiles => _linkFiles;

        public IRelayCommand SaveActiveLinksCommand => _saveActiveLinksCommand;

        public IRelayCommand ShowOn3DViewCommand => _showOn3DViewCommand;

        public IRelayCommand UpdateSchematicCommand => _updateSchematicCommand;

        public IRelayCommand SetViewFlowsCommand => _setViewFlowsCommand;

        public string Title => _title;

        public IRelayCommand CalculateAirflowCommand => _calculateAirflowCommand;
        
        public IRelayCommand CalculateFrictionCommand => _calculateFrictionCommand;
        
        public IRelayCommand CalculateVelocityCommand => _calculateVelocityCommand;
        
        public IRelayCommand CalculatePressureDropCommand => _calculatePressureDropCommand;

        public Schematic SchematicModel
        {
            get => _schematicModel;
            private set => _schematicModel = value;
        }

        /// <summary>
        /// Neither raises change notification nor redraws; the new value is used at the next
        /// RenderProjection or drafting view export.
        /// </summary>
        public bool ShowFlowArrows
        {
            get => _showFlowArrows;
            set => _showFlowArrows = value;
        }

        public bool ShowParameterLabels
        {
            get => _showParameterLabels;
            set
            {
                // An unchanged value returns early, so re-setting the same flag does not trigger a
                // full redraw.
                if (_showParameterLabels == value)
                {
                    return;
                }

                _showParameterLabels = value;
                RenderProjection();
            }
        }

        public double Threshold
        {
            get => _threshold;
            // The value is clamped first, then compared: 5 becomes 2.0, 0 becomes 0.001, and 0.5
            // is kept. A real change reruns Update, rebuilding the graph and layout rather than
            // just redrawing.
            set
            {
                if (value > 2.0)
                {
                    value = 2.0;
                }

                if (value < 0.001)
                {
                    value = 0.001;
                }

                if (_threshold == value)
                {
                    return;
                }

                _threshold = value;
                Update();
            }
        }

        public bool ShowFlowsInView
        {
            get => _showFlowsInView;
            set => _showFlowsInView = value;
        }

        public ObservableCollection<IElementParameter> ActiveParameters => _activeParameters;

        public IEnumerable<IExportProperty> ElementParameters
        {
            get => _elementParameters;
            private set => _elementParameters = value;
        }

        public FlowDirection FlowDirection
        {
            get => _flowDirection;
            set => _flowDirection = value;
        }

        public int Indentation
        {
            get => _indentation;
            set
            {
                // Raises PropertyChanged only on a real change, so the copy done in
                // RenderProjection does not notify when the value is the same.
                if (value == _indentation)
                {
                    return;
                }

                _indentation = value;
                OnPropertyChanged(nameof(Indentation));
            }
        }

        public int MaxIndentation
        {
            get => _maxIndentation;
            set
            {
                if (value == _maxIndentation)
                {
                    return;
                }

                _maxIndentation = value;
                OnPropertyChanged(nameof(MaxIndentation));
            }
        }

        public Func<IEnumerable<RevitViewModel>> DraftingViews => _singleRunDraftingViews;
        
        public Func<IEnumerable<RevitViewModel>> View3DViews => _mepSystemView3DViews;

        public IEnumerable<IExportProperty> RunModelProperties => _runModelProperties;

        /// <summary>
        /// Reads and writes Roughness through the RoughnessSettings type itself, so the value is
        /// shared rather than held per view model; CalculateSystemPerformance passes it to the
        /// pressure calculator.
        /// </summary>
        public double Roughness
        {
            get => RoughnessSettings.Roughness;
            set => RoughnessSettings.Roughness = value;
        }

        public IRelayCommand CalculateCommand => _calculateSystemPerformanceCommand;

        public List<MepSystemRunViewModel> Runs
        {
            get => _runs;
            private set
            {
                _runs = value;
                OnPropertyChanged(nameof(Runs));
            }
        }

        public MepSystemRunViewModel SelectedRun
        {
            get => _selectedRun;
            set
            {
                // Notifies the view, refreshes the export command's enabled state, then highlights
                // the run. Setting null leaves the current highlight and selection alone because
                // SelectRun returns early.
                _selectedRun = value;
                OnPropertyChanged(nameof(SelectedRun));
                ExportRunToExcelCommand.NotifyCanExecuteChanged();
                SelectRun(_selectedRun?.Run);
            }
        }

        public IRelayCommand ExportRunToExcelCommand => _exportRunToExcelCommand;

        #endregion

        #region Calculations

        /// <summary>
        /// Builds runs on first use. GetRuns shares one section view model per schematic node
        /// across runs, so the same object can appear in several runs; Distinct reduces these to
        /// single entries and each section's pressure drop is calculated once. Runs are refreshed
        /// only after every section is done, so each run shows final values.
        /// </summary>
        private void CalculateSystemPerformance()
        {
            if (Runs == null)
            {
                Runs = GetRuns();
            }
            
            // A new calculator is made per call, so a Roughness change takes effect on the next
            // calculation.
            var calculator = new DuctPressureCalculator(Roughness, _uiDocument.Document);

            Runs.SelectMany(r => r.Sections)
                .Distinct()
                .ToList()
                .ForEach(calculator.CalculatePressureDrop);

            Runs.ForEach(r => r.Refresh());
        }
        
        #endregion

        #region Draw Methods

        private void SetViewFlows()
        {
            // The error message is shown for any non-floor-plan view, not only 3D views.
            if (Document.ActiveView.ViewType != ViewType.FloorPlan)
            {
                _messageService.Show(Resources.FlowArrow3dViewErrorMessage,
                    Resources.FlowArrow3dViewErrorTitle, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // When flows are on, the arrows are sent to Revit and the window is minimised, which
            // returns before the clearing branch below.
            if (ShowFlowsInView)
            {
                _externalEvents?
                    .SetFlowArrowEvent.Raise(FlowDirection, rootNode, elementGraph);
                _windowStateChanged?.Invoke(WindowState.Minimized);
                return;
            }

            // The handler keeps the arrows of the graph it is given: an empty one takes the schematic's arrows away.
            _externalEvents?
                .ClearFlowArrowEvent.Raise(rootNode, new ElementGraph());
        }

        private void ToggleFlowDirection()
        {
            // The canvas is redrawn with the new direction; Revit arrows are updated only when
            // ShowFlowsInView is on, otherwise only the schematic changes.
            FlowDirection = FlowDirection == FlowDirection.Forward
                ? FlowDirection.Backward
                : FlowDirection.Forward;

            RenderProjection();

            if (ShowFlowsInView)
            {
                _externalEvents?
                    .SetFlowArrowEvent.Raise(FlowDirection, rootNode, elementGraph);
            }
        }

        private void RenderProjection()
        {
            // Before the first Update there is no layout, so toggles such as ShowParameterLabels
            // do nothing.
            if (_projection == null)
            {
                return;
            }

            var drawOptions = new SchematicDrawOptions
            {
                ShowFlowArrows = ShowFlowArrows,
                FlowDirection = FlowDirection,
                ShowParameterLabel = ShowParameterLabels
            };
            
            // Copies the model's indentation values into the bound properties so the view shows
            // what the model uses.
            Indentation = SchematicModel.Indentation;
            MaxIndentation = SchematicModel.MaxIndentation;

            // Draw all model lines
            new DrawStrategyManager(_render)
                .Run(elementGraph, rootNode, _projection, drawOptions);

            // Refresh all Parameter triggers which were present.
            _parameterController.Clear();

            // Render all active parameters
            new ParameterViewManager(_parameterController)
                .RenderAll(ActiveParameters, _projection, elementGraph, rootNode, drawOptions);
        }

        #endregion

        #region Update Methods

        private void UpdateSchematic()
        {
            // Rebuilds the schematic from the document, keeping only the current root node id and
            // the schematic type. It raises PropertyChanged itself because the private setter does
            // not notify, then runs Update to rebuild the graph and layout.
            SchematicModel = GraphFactories.CreateSchematic(
                Document,
                SchematicModel.RootNode.Id,
                SchematicModel.Type);

            OnPropertyChanged(nameof(SchematicModel));
            Update();
        }

        private void Update()
        {
            // rootNode and the model's Indentation are set before the graph is built, so the graph
            // and layout below use the current values.
            rootNode = SchematicModel.RootNode;
            SchematicModel.Indentation = Indentation;

            var graph =
                GraphFactories.CreateElementGraph(Document, SchematicModel);

            // Only active levels go into the layout, and the clamped threshold is passed along
            // with them.
            var schematicLayout = new TreeSchematicLayout(
                SchematicModel.Levels.Where(o => o.Active),
                _threshold);

            _projection = schematicLayout
                .Create(
                    graph,
                    rootNode);

            // The layout is built from graph, while elementGraph, which drawing, export, runs and
            // parameters use, is a clone of it; the clone then runs an empty action list.
            elementGraph = graph.Clone();
            elementGraph
                .RunActions(
                    new List<IGraphActions>());

            // A snapshot is taken because the old parameter objects belong to the previous
            // repository. After rebuilding, each one is matched by FullName in the new repository;
            // for example, active [A, B] where only A still exists becomes [A'], the new instance
            // of A, and B is dropped.
            var newParameterList = ActiveParameters.ToList();

            parameterRepository = new ParameterSuggestionProvider(elementGraph, rootNode, Document);

            var propertyDescriptions = new PropertyDescriptions();
            ElementParameters = propertyDescriptions
                .GetDescription(parameterRepository.GetParameters());
            
            OnPropertyChanged(nameof(ElementParameters));

            if (newParameterList.Any())
            {
                ActiveParameters.Clear();
                foreach (var parameter in newParameterList)
                {
                    var item = parameterRepository.FindByFullName(parameter.FullName);
                    if (item == null)
                    {
                        continue;
                    }

                    ActiveParameters.Add(item);
                }
            }

            RenderProjection();
        }

        #endregion

        #region Select Methods

        /// <summary>
        /// Highlights the run's edges on the canvas (an empty list when Edges is null) and then
        /// selects its nodes in Revit.
        /// </summary>
        private void SelectRun(MepSystemRun run)
        {
            if (run == null)
            {
                return;
            }

            _render.HighLightEdges(run.Edges ?? new List<ISchematicEdge>());
            SelectElementInRevit(run.Nodes.ToList());
        }

        private void ShowSelectedElements()
        {
            // Asks Revit to show the selected elements by their ids; it only runs when the
            // selection is non-empty because of the command's CanExecute.
            _uiDocument.ShowElements(SelectedElements.Select(o => new ElementId(o.Id)).ToList());
        }

        private void SelectElementInRevit(IList<ISchematicNode> values)
        {
            // The list is copied, so later changes to the caller's list do not affect the
            // selection; assigning through the property also updates ShowSelectedElementsCommand.
            SelectedElements = values.ToList();
            HighlightSelectedElementsInRvt(SelectedElements);
        }

        private void HighlightSelectedElementsInRvt(IList<ISchematicNode> items)
        {
            // Union merges node ids with their insulation element ids and drops duplicates; for
            // example, nodes 10 and 11, with insulation 20 on node 10, give 10, 11, 20.
            var ids =
                items.Select(n => n.Id)
                   .Union(items.SelectMany(o => o.InsulationElements)).ToList();

            _uiDocument.Selection.SetElementIds(
                ids.Select(id => new ElementId(id)).ToList());
        }

        #endregion

        #region ParameterEditing

        /// <summary>
        /// Ignores null and parameters already active. Only this parameter is drawn, with options
        /// that set just the label flag, so there is no full redraw.
        /// </summary>
        private void ParameterSelected_OnClick(IElementParameter param)
        {
            if (param == null)
            {
                return;
            }

            if (ActiveParameters.Contains(param))
            {
                return;
            }

            ActiveParameters.Add(param);
            var drawOptions = new SchematicDrawOptions
            {
                ShowParameterLabel = ShowParameterLabels
            };

            new ParameterViewManager(_parameterController)
                .Render(param, _projection, elementGraph, rootNode, drawOptions);
        }

        private void OnUpdateParametersCommandClick()
        {
            // Only values marked modified are sent to Revit; if there are none, no external event
            // is raised.
            var changedValues =
                _parameterController.ActiveValues
                                   .Where(o => o.IsModified)
                                   .ToList();

            if (!changedValues.Any())
            {
                return;
            }

            _externalEvents
                .ApplyElementParameterValueEvent
                .Raise(changedValues);
        }

        private void ParameterDeleted_OnClick(IElementParameter param)
        {
            if (param == null)
            {
                return;
            }

            // The parameter is removed from the active list, then passed to the tracker's
            // DrawParameter, without a full redraw.
            ActiveParameters.Remove(param);
            _parameterController.DrawParameter(param);
        }

        private void UpdateCalculations<T>() where T : IElementParameter
        {
            // Generic wrapper so commands can name the parameter type at compile time;
            // ToggleParameterType does the work.
            ToggleParameterType(typeof(T));
        }
        
        internal void ToggleParameterType(Type type)
        {
            // Looks the type up in the repository from the last Update; if no parameter of that
            // type exists, nothing happens.
            var item = parameterRepository.FindByType(type);
            if (item == null)
            {
                return;
            }

            // Acts as a toggle: an active parameter is removed, an inactive one is added and
            // drawn.
            if (ActiveParameters.Contains(item))
            {
                ParameterDeleted_OnClick(item);
            }
            else
            {
                ParameterSelected_OnClick(item);
            }
        }

        #endregion

        #region LinkFilesExport

        private void ExportToDraftingView(RevitViewModel view)
        {
            if (view == null)
            {
                return;
            }

            // Uses the same options as the canvas, and the current graph, projection and active
            // parameters, so the drafting view matches what the window shows.
            var drawOptions = new SchematicDrawOptions
            {
                ShowFlowArrows = ShowFlowArrows,
                FlowDirection = FlowDirection,
                ShowParameterLabel = ShowParameterLabels
            };
            _externalEvents.ExportToDraftViewEvent.Raise(
                view,
                elementGraph,
                _projection,
                rootNode,
                ActiveParameters,
                drawOptions);
        }

        private void SaveActiveLinks()
        {
            _linkManager.SaveLinkFiles(LinkFiles);
        }

        private void ShowOn3DView(RevitViewModel view)
        {
            // With nothing selected, every node in the graph is used, so the section box covers
            // the whole schematic.
            var items = !SelectedElements.Any()
                ? elementGraph.AllNodes.ToList()
                : SelectedElements.ToList();

            HighlightSelectedElementsInRvt(items);

            var sectionBox = GetBoundingBoxOfSelection(view, items);

            // The event is raised even when the box is null, which happens with no nodes or after
            // a failure in the box calculation.
            _externalEvents.SectionBoxEvent.Raise(view, sectionBox);
        }

        /// <summary>
        /// Merges the bounding boxes of the nodes as seen in the given view. It starts from
        /// inverted extremes so the first real box replaces them; boxes (0,0,0)-(1,1,1) and
        /// (2,-1,0)-(3,0,2) give (0,-1,0)-(3,1,2). Nodes with no element or no box are skipped, and
        /// if all are skipped the extremes are returned unchanged. Exceptions are logged and give
        /// null.
        /// </summary>
        private BoundingBoxXYZ GetBoundingBoxOfSelection(RevitViewModel viewModel, IList<ISchematicNode> nodes)
        {
            try
            {
                if (!nodes.Any())
                {
                    return null;
                }

                // If the id is not a view, the cast yields null, and Revit's get_BoundingBox(null)
                // then returns the model-space box.
                var view = Document.GetElement(new ElementId(viewModel.Id)) as View;
                var totalBox = new BoundingBoxXYZ
                {
                    Min = new XYZ(double.MaxValue, double.MaxValue, double.MaxValue),
                    Max = new XYZ(double.MinValue, double.MinValue, double.MinValue)
                };

                foreach (var node in nodes)
                {
                    var bb = _uiDocument.Document.GetElement(new ElementId(node.Id))?.get_BoundingBox(view);
                    if (bb == null)
                    {
                        continue;
                    }

                    totalBox.Min = new XYZ(
                        Math.Min(bb.Min.X, totalBox.Min.X),
                        Math.Min(bb.Min.Y, totalBox.Min.Y),
                        Math.Min(bb.Min.Z, totalBox.Min.Z));
                    totalBox.Max = new XYZ(
                        Math.Max(bb.Max.X, totalBox.Max.X),
                        Math.Max(bb.Max.Y, totalBox.Max.Y),
                        Math.Max(bb.Max.Z, totalBox.Max.Z));
                }

                return totalBox;
            }
            catch (Exception ex)
            {
                RalviNix.SchematicTools.Application.Logger.Error(ex, Resources.CalculatingBoundingBoxErrorMessage);
                return null;
            }
        }

        #endregion

        #region ExportFlows

        private void ExportGraphToExcel(ExportDocument document)
        {
            // Writes one row set from the current elementGraph using the columns the user picked,
            // to the chosen file name.
            new SpreadsheetExporter(new ExcelGraphRows(elementGraph, document.Properties))
                .Save(document.FileName, true);
        }

        private void ExportRunToExcel(ExportDocument document)
        {
            // Exports the sections of the selected run; the command's CanExecute requires
            // SelectedRun to be set.
            new SpreadsheetExporter(new ExcelRunSections(document.Properties, _selectedRun.Sections))
                .Save(document.FileName, true);
        }

        #endregion
        
        /// <summary>
        /// Wraps the runs found from the graph and root in view models. Section view models are
        /// keyed by schematic node id and shared: runs A (nodes 5, 6) and B (nodes 5, 7) give three
        /// section objects, with node 5's object in both runs. New sections start with BranchFactor
        /// 0 and FrictionLossAdjFactor 1, and runs are numbered from 1 in the order found.
        /// </summary>
        private List<MepSystemRunViewModel> GetRuns()
        {
            var runVms = new List<MepSystemRunViewModel>();

            var runs = new RunFinder(_uiDocument.Document, elementGraph, rootNode).Find();
            var sections = new Dictionary<int, MepSystemSectionViewModel>();
            var counter = 1;
            
            foreach (var run in runs)
            {
                var vms = new List<MepSystemSectionViewModel>();
                foreach (var section in run.Sections)
                {
                    var id =section.SchematicNode.Id;

                    if (sections.ContainsKey(id))
                    {
                        var vm = sections[id];
                        vms.Add(vm);
                    }
                    else
                    {
                        var vm = new MepSystemSectionViewModel(section.SchematicNode)
                        {
                            Airflow = section.Airflow,
                            EquipmentPressureDrop = section.EquipmentLoss,
                            Velocity = section.Velocity,
                            Area = section.Area,
                            Length = section.Length,
                            Size = section.Size,
                            kValue = section.KValue,
                            Category = section.Category,
                            Title = section.Title,
                            BranchFactor = 0.0,
                            FrictionLossAdjFactor = 1.0,
                            HydraulicDiameter = section.HydraulicDiameter
                        };
                        sections.Add(id, vm);
                        vms.Add(vm);
                    }
                }

                var runVm = new MepSystemRunViewModel(vms, run, counter++);
                runVms.Add(runVm);
            }

            return runVms;
        }
        
        #region GetModelData

        private IEnumerable GetParametersForSuggestions(string query)
        {

            // Before the first Update there is no repository, so an empty list is returned instead
            // of suggestions.
            return parameterRepository?.FilterSuggestions(query) 
                ?? new List<IElementParameter>();

        }

        private bool CanExportRunToExcel(ExportDocument document)
        {
            // The document argument is ignored; only whether a run is selected matters.
            return SelectedRun != null;
        }

        private IEnumerable<RevitViewModel> GetDraftViews()
        {
            // Called through the DraftingViews delegate, so the list is read from the document
            // each time the view asks for it.
            return _viewManager
                .GetDraftingViews();
        }
        
        private IEnumerable<RevitViewModel> Get3DViews()
        {
            return _viewManager
                .Get3DViews();
        }

        #endregion
    }
}
