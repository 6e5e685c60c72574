using System.Windows;
using System.Windows.Controls;
using App.Spreadsheets;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RalviNix.SchematicTools.ExternalEvents;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Views.Controls;

namespace RalviNix.SchematicTools.Views
{
    /// <summary>
    /// The schematic's main window: its tools over the drawing of the schematic view model.
    /// </summary>
    internal class SchematicWindow : Window
    {
        private readonly ExternalEventsToolbox _events = new ExternalEventsToolbox();

        public SchematicWindow(Document document, UIDocument uiDocument, Schematic schematic)
        {
            var canvas = new SchematicCanvas();
            var viewModel = new SchematicViewModel(document, new IssueHandler(), uiDocument, schematic, canvas, _events, new MessageBox());
            canvas.NodesSelected += nodes => viewModel.SelectElementsCommand.Execute(nodes);
            viewModel.AddWindowStateChanged(state => WindowState = state);
            DataContext = viewModel;
            Title = viewModel.Title;
            Width = 1000;
            Height = 700;

            var tools = new ToolBar();
            tools.Items.Add(new Button { Content = Properties.Resources.RefreshButtonTitle, ToolTip = Properties.Resources.RefreshButtonTooltip, Command = viewModel.UpdateSchematicCommand });
            tools.Items.Add(new Button { Content = Properties.Resources.FlowQuantityButtonTitle, Command = viewModel.CalculateAirflowCommand });
            tools.Items.Add(new Button { Content = Properties.Resources.VelocityButtonTitle, Command = viewModel.CalculateVelocityCommand });
            tools.Items.Add(new Button { Content = Properties.Resources.FrictionLoss, Command = viewModel.CalculateFrictionCommand });
            tools.Items.Add(new Button { Content = Properties.Resources.TotalPressureDrop, Command = viewModel.CalculatePressureDropCommand });
            tools.Items.Add(new Button { Content = Properties.Resources.PressureLossCalculations, Command = viewModel.CalculateCommand });
            tools.Items.Add(new Button { Content = Properties.Resources.FlowArrowButtonTitle, ToolTip = Properties.Resources.ChangeFlowDirectionTooltip, Command = viewModel.SwitchFlowDirectionCommand });
            tools.Items.Add(new Button { Content = Properties.Resources.ShowSelectedElementsTooltip, Command = viewModel.ShowSelectedElementsCommand });
            tools.Items.Add(new Button { Content = Properties.Resources.ApplyButtonTitle, ToolTip = Properties.Resources.ApplyButtonTooltip, Command = viewModel.UpdateParametersCommand });

            var panel = new DockPanel();
            DockPanel.SetDock(tools, Dock.Top);
            panel.Children.Add(tools);
            panel.Children.Add(new ScrollViewer { Content = canvas, HorizontalScrollBarVisibility = ScrollBarVisibility.Auto });
            Content = panel;

            Closed += (s, e) => _events.Dispose();
            viewModel.BuildSchematicCommand.Execute(null);
        }
    }
}
