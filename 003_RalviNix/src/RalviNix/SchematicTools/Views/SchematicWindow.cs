/*
 * Builds the schematic window entirely in code: it creates the canvas and a view model that draws
 * onto it, routes canvas clicks to the view model's selection command, and lays out the toolbar,
 * the active-parameter panel, the run grid with its export, and the scrollable canvas. The
 * external-event toolbox is shared with the view model and disposed when the window closes. The
 * first schematic is built only once all of this is wired.
 */
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Parameters;
using App.Spreadsheets;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RalviNix.SchematicTools.ExternalEvents;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Views.Controls;
using Binding = System.Windows.Data.Binding;

namespace RalviNix.SchematicTools.Views
{
    /// <summary>
    /// The schematic's main window: its tools over the drawing of the schematic view model.
    /// </summary>
    internal class SchematicWindow : Window
    {
        /// <summary>
        /// One toolbox per window, passed to the view model and disposed in the Closed handler.
        /// </summary>
        private readonly ExternalEventsToolbox _events = new ExternalEventsToolbox();

        public SchematicWindow(Document document, UIDocument uiDocument, Schematic schematic)
        {
            var canvas = new SchematicCanvas();
            // The canvas is given to the view model as its drawing surface, so everything it
            // renders ends up on this canvas.
            var viewModel = new SchematicViewModel(document, new IssueHandler(), uiDocument, schematic, canvas, _events, new MessageBox());
            // A click on a node or edge passes the list of nodes it stands for to the selection
            // command.
            canvas.NodesSelected += nodes => viewModel.SelectElementsCommand.Execute(nodes);
            // Lets the view model change this window's state through a callback.
            viewModel.AddWindowStateChanged(state => WindowState = state);
            // The bindings below name only a path, so they resolve against this view model through
            // the inherited DataContext.
            DataContext = viewModel;
            // The title is copied once; it is not bound.
            Title = viewModel.Title;
            Width = 1000;
            Height = 700;

            var tools = new ToolBar();
            tools.Items.Add(new Button { Content = Properties.Resources.RefreshButtonTitle, ToolTip = Properties.Resources.RefreshButtonTooltip, Command = viewModel.UpdateSchematicCommand });
            tools.Items.Add(new Button { Content = Properties.Resources.FlowQuantityButtonTitle, Command = viewModel.CalculateAirflowCommand });
            tools.Items.Add(new Button { Content = Properties.Resources.VelocityButtonTitle, Command = viewModel.CalculateVelocityCommand });
            tools.Items.Add(new Button { Content = Properties.Resources.FrictionLoss, Command = viewModel.CalculateFrictionCommand });
            tools.Items.Add(new Button { Content = Properties.Resources.TotalPressureDrop, Command = viewModel.CalculatePressureDropCommand });
            tools.Items.Add(new Button { Content = Properties.Resources.BranchLabelsButtonTitle, Command = viewModel.ShowBranchLabelsCommand });
            tools.Items.Add(new Button { Content = Properties.Resources.PressureLossCalculations, Command = viewModel.CalculateCommand });
            tools.Items.Add(new Button { Content = Properties.Resources.FlowArrowButtonTitle, ToolTip = Properties.Resources.ChangeFlowDirectionTooltip, Command = viewModel.SwitchFlowDirectionCommand });
            // The command runs on each click, while IsChecked follows ShowFlowsInView through the
            // binding.
            var flowsInView = new CheckBox { Content = Properties.Resources.ViewArrowButtonTitle, ToolTip = viewModel.ButtonSetFlowInViewTooltip, Command = viewModel.SetViewFlowsCommand };
            flowsInView.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(SchematicViewModel.ShowFlowsInView)));
            tools.Items.Add(flowsInView);
            tools.Items.Add(new Button { Content = Properties.Resources.ShowSelectedElementsTooltip, Command = viewModel.ShowSelectedElementsCommand });
            tools.Items.Add(new Button { Content = Properties.Resources.ApplyButtonTitle, ToolTip = Properties.Resources.ApplyButtonTooltip, Command = viewModel.UpdateParametersCommand });
            // The drafting-view export receives a view model titled with the schematic's name as
            // its command parameter.
            tools.Items.Add(new Button
            {
                Content = Properties.Resources.ExportToDraftingViewTitle,
                ToolTip = Properties.Resources.ExportToDraftingViewTooltip,
                Command = viewModel.ExportToDraftingViewCommand,
                CommandParameter = new RevitViewModel { Title = schematic.Name },
            });
            tools.Items.Add(new View3DControl { Content = Properties.Resources.View3DButtonTitle, Views = viewModel.View3DViews, Command = viewModel.ShowOn3DViewCommand });
            // The export offers the graph properties and preselects the active parameters, the
            // same collection the parameter panel shows.
            tools.Items.Add(new ExportExcelControl
            {
                Content = Properties.Resources.ExportToExcelTitle,
                ToolTip = Properties.Resources.ExportToExcelTooltip,
                AllParameters = viewModel.ExportGraphProperties,
                ExportModelProperties = viewModel.ExportGraphProperties,
                SelectedParameters = viewModel.ActiveParameters,
                Command = viewModel.ExportGraphToExcelCommand,
            });
            // The slider is bound to Threshold and limited to the range 0.001 to 2.0.
            var threshold = new Slider { Minimum = 0.001, Maximum = 2.0, Width = 100, ToolTip = Properties.Resources.OffsetValueSliderTooltip };
            threshold.SetBinding(RangeBase.ValueProperty, new Binding(nameof(SchematicViewModel.Threshold)));
            tools.Items.Add(threshold);

            // Parameters to show: the suggestions are read when the list opens.
            var parameters = new ComboBox { Width = 200, ToolTip = Properties.Resources.ParameterTypeFilterTooltip };
            // The list is refilled from the suggestion provider with an empty query on every
            // opening.
            parameters.DropDownOpened += (s, e) => parameters.ItemsSource = viewModel.suggestionProvider.GetSuggestions(string.Empty);
            // The selected suggestion goes straight to the command that adds it to the active
            // parameters.
            parameters.SelectionChanged += (s, e) => viewModel.ParameterSelectedCommand.Execute(parameters.SelectedItem);
            tools.Items.Add(parameters);
            // The panel lists the active parameters, and its command removes the one the user
            // deletes.
            var activeParameters = new ParameterPanel { Parameters = viewModel.ActiveParameters, Command = viewModel.ParameterDeletedCommand };

            // Runs of the pressure-loss calculation, with their export.
            var runs = new DataGrid { AutoGenerateColumns = true, IsReadOnly = true, Height = 160 };
            runs.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(SchematicViewModel.Runs)));
            // The selection is two-way, so choosing a row sets SelectedRun and a run set by the
            // view model is shown as selected.
            runs.SetBinding(Selector.SelectedItemProperty, new Binding(nameof(SchematicViewModel.SelectedRun)) { Mode = BindingMode.TwoWay });
            // The run export starts with no parameters preselected.
            var runExport = new ExportExcelControl
            {
                Content = Properties.Resources.ExcelExportButtonTitle,
                AllParameters = viewModel.ExportRunProperties,
                ExportModelProperties = viewModel.RunModelProperties,
                SelectedParameters = new List<IElementParameter>(),
                Command = viewModel.ExportRunToExcelCommand,
            };

            var panel = new DockPanel();
            // The DockPanel docks children in the order they are added: the toolbar sits above the
            // parameter panel, and runExport, added before runs, sits at the very bottom with the
            // grid above it.
            DockPanel.SetDock(tools, Dock.Top);
            DockPanel.SetDock(activeParameters, Dock.Top);
            DockPanel.SetDock(runExport, Dock.Bottom);
            DockPanel.SetDock(runs, Dock.Bottom);
            panel.Children.Add(tools);
            panel.Children.Add(activeParameters);
            panel.Children.Add(runExport);
            panel.Children.Add(runs);
            // Added last, the scroll viewer fills the remaining space because the last child of a
            // DockPanel fills by default.
            panel.Children.Add(new ScrollViewer { Content = canvas, HorizontalScrollBarVisibility = ScrollBarVisibility.Auto });
            Content = panel;

            // Disposes the toolbox shared with the view model once the window is gone.
            Closed += (s, e) => _events.Dispose();
            // Runs after every handler and binding is in place, so the first drawing lands on the
            // canvas and is clickable.
            viewModel.BuildSchematicCommand.Execute(null);
        }
    }
}
