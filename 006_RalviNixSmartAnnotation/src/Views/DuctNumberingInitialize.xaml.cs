/*
 * Shows a modal dialog for initial duct numbering settings of a Revit document. The constructor
 * reads a settings model through DuctNumberingSetting and binds it, export writes the edited model
 * back through the same object and closes with a true result, and cancel closes with false. If no
 * element type is selected in any category when the window loads, a message appears and the dialog
 * closes with false before any editing.
 */
using System.Windows;
using System.Windows.Controls;
using RalviNix.SmartAnnotation.Controls;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;
using System.Linq;
using Autodesk.Revit.UI;
using RalviNix.SmartAnnotation.ViewModels;

namespace RalviNix.SmartAnnotation.Views
{
    public partial class DuctNumberingInitialize : Window
    {
        readonly Controls.DuctNumberingSetting _ductNumberingSetting;
        readonly Controls.DuctNumberingSetting.DuctNumberingSettingModel _model;

        public DuctNumberingInitialize(Document document)
        {
            InitializeComponent();
            _ductNumberingSetting = new Controls.DuctNumberingSetting(document);
            _model = _ductNumberingSetting.GetSettingModel(false);
            DataContext = this._model;
        }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            _ductNumberingSetting.SaveSetting(this._model, false);
            this.DialogResult = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Flattens every category's element types; OfType skips entries that are not
            // ElementTypeSelect, and only those marked selected count.
            var types = this._model.Categories.SelectMany(c => c.ElementTypes).OfType<ElementTypeSelect>().Where(t => t.Selected == true);
            if (!types.Any())
            {
                var ductNumberingInitializeViewModel = new DuctNumberingInitializeViewModel();
                var message = ductNumberingInitializeViewModel.NoTypeMessage();
                TaskDialog.Show(ductNumberingInitializeViewModel.Title(), message, TaskDialogCommonButtons.Ok);
                this.DialogResult = false;
            }
        }
    }
}
