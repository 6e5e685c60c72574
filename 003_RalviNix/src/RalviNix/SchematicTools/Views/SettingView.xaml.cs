/*
 * Settings window for schematic tools that is kept to one open copy. CreateInstance returns the
 * window that is already open or builds a new one. The closing handler clears that reference and
 * disposes the view model, so the next call starts fresh. The constructor binds the slope text box
 * and the value column through unit converters built from the document's units. It then builds the
 * view model from the document, the external events, a browser service and a dispatcher-backed
 * context. The search box filters the parameter grid by a case-insensitive substring of each
 * title, and OK and Cancel both just close.
 */
using RalviNix.RevitBox.Mvvm;
using RalviNix.SchematicTools.Controls.Editors;
using RalviNix.SchematicTools.ExternalEvents;
using RalviNix.SchematicTools.Properties;
using RalviNix.SchematicTools.Views.ViewContext;
using RalviNix.SchematicTools.Views.ViewModels;
using BranchRouting;
using Numerics;
using SchematicLayout;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Document = Autodesk.Revit.DB.Document;
using UIDocument = Autodesk.Revit.UI.UIDocument;

namespace RalviNix.SchematicTools.Views
{
    public partial class SettingView : BaseModalView
    {
        private readonly UIDocument uiDocument;
        #region Singleton

        private static SettingView _instance;
        public static SettingView CreateInstance(Document document, UIDocument uiDocument, IExternalEvents events)
        {
            // While a window exists, later calls ignore their arguments and return it unchanged.
            if (_instance is null)
            {
                _instance = new SettingView(document, uiDocument, events);
            }
            return _instance;
        }
        #endregion

        #region Constructor
        private SettingView(Document document, UIDocument uiDocument, IExternalEvents events) : base(uiDocument.Application.MainWindowHandle)
        {
            this.uiDocument = uiDocument;
            // uiDocument must be set and the XAML loaded before BindParameterText runs, because
            // the converters read the document's units and the bindings target ValueTextBox and
            // ValueColumn.
            this.InitializeComponent();
            this.BindParameterText();
            SchematicBrowserService service = new SchematicBrowserService(uiDocument.Application.Application);
            WpfContext wpfContext = new WpfContext(this.Dispatcher);
            SchematicSettingViewModel viewmodel = new SchematicSettingViewModel(document, events, service, wpfContext);
            this.DataContext = viewmodel;
        }

        private void BindParameterText()
        {
            // With LostFocus, the converted text is written back when the box loses focus, not on
            // each keystroke.
            Binding HvacSlopeVisibilityBinding = new Binding(nameof(SchematicSettingViewModel.HvacDefaultSlopeVisibility))
            {
                UpdateSourceTrigger = UpdateSourceTrigger.LostFocus,
                Mode = BindingMode.TwoWay,
                Converter = new UnitDisplayConverter(this.uiDocument.Document.GetUnits())
            };
            ValueTextBox.SetBinding(TextBox.TextProperty, HvacSlopeVisibilityBinding);

            // A DataGrid column binding resolves against each row's item, so this reads a property
            // named Parameter2 on every row.
            Binding parameter2Binding = new Binding(nameof(ExportSettingViewModel.Parameter2))
            {
                UpdateSourceTrigger = UpdateSourceTrigger.LostFocus,
                Mode = BindingMode.TwoWay,
                Converter = new UnitDisplayConverter(this.uiDocument.Document.GetUnits())
            };
            this.ValueColumn.Binding = parameter2Binding;
        }
        #endregion

        #region Event Handler
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void filterBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Resetting first means an empty search box shows every row again.
            this.ParametersDataGrid.Items.Filter = null;
            if (!string.IsNullOrEmpty(this.SearchTextBox.Text))
            {
                this.ParametersDataGrid.Items.Filter = FilterEvent;
            }
        }
        private bool FilterEvent(object value)
        {
            // Rows that are not parameter view models are hidden whenever a search is active.
            if (value is SchematicParameterViewModel item)
                return (item.Title.ToLower().Contains(this.SearchTextBox.Text.ToLower()));
            return false;

        }
        #endregion
        private void _Closing(object sender, CancelEventArgs e)
        {
            // A closed WPF window cannot be shown again, so dropping the reference lets
            // CreateInstance build a new one.
            _instance = null;
            (this.DataContext as IDisposable)?.Dispose();
        }

        public void ShowWindow()
        {
            this.Show();
            // Show alone does not restore a minimized window, so it is returned to normal to bring
            // it into view.
            if (this.WindowState == WindowState.Minimized)
                this.WindowState = WindowState.Normal;
        }

    }
}
