/*
 * Edits duct numbering settings for a Revit document. A Controls.DuctNumberingSetting built from
 * the document supplies a settings model, which becomes the DataContext. The category combo lists
 * the model's categories, and the checkbox list shows the selected category's element types,
 * narrowed by the search box. Any PropertyChanged on the model enables Apply. Apply saves and
 * keeps the window open, OK saves and closes with true, and Cancel closes with false without
 * saving. A label shows the document's length display unit.
 */
using RalviNix.SmartAnnotation.Models;
using Autodesk.Revit.DB;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Linq;
using RalviNix.SmartAnnotation.Controls;
using RalviNix.SmartAnnotation.ViewModels;

namespace RalviNix.SmartAnnotation.Views
{
    /// <summary>
    /// Interaction logic for DuctNumberingSetting.xaml
    /// </summary>
    public partial class DuctNumberingSetting : Window
    {
        private readonly Controls.DuctNumberingSetting _controls;
        private readonly Controls.DuctNumberingSetting.DuctNumberingSettingModel _setting;
        private readonly Autodesk.Revit.DB.Document _document;

        /// <summary>
        /// The constructor of <see cref="DuctNumberingSetting"/> window.
        /// </summary>
        /// <param name="document">The current Revit document.</param>
        public DuctNumberingSetting(Autodesk.Revit.DB.Document document)
        {
            InitializeComponent();

            _controls = new Controls.DuctNumberingSetting(document);
            _setting = _controls.GetSettingModel(true);
            _document = document;

            DataContext = _setting;

            cbElementTypes.ItemsSource = _setting.Categories;
            // Preselects the first category.
            cbElementTypes.SelectedIndex = 0;

            // Apply stays disabled until the model raises PropertyChanged.
            btnApply.IsEnabled = false; // First Disabled
            _setting.PropertyChanged += OnSetting_PropertyChanged;
            UpdateUnitLabel();
        }
        private void OnSetting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change enables Apply, whatever its name; only Apply turns it off again.
            btnApply.IsEnabled = true; // Enabled if there is change
        }

        private void UpdateUnitLabel()
        {
            Units documentUnit = _document.GetUnits();
            FormatOptions lengthOption = documentUnit.GetFormatOptions(UnitType.UT_Length);
            // The label and its tooltip both show the name of the unit the document uses to
            // display lengths.
            lblUnit.Content = LabelUtils.GetLabelFor(lengthOption.DisplayUnits);

            lblUnit.ToolTip = LabelUtils.GetLabelFor(lengthOption.DisplayUnits);
        }

        private void OnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without calling SaveSetting.
            this.DialogResult = false;
            this.Close();
        }

        private void OnSelectCategoyType_Changed(object sender, SelectionChangedEventArgs e)
        {
            ElementCategoryModel elementCategory = this.cbElementTypes.SelectedItem as ElementCategoryModel;
            // The as-cast gives null when nothing is selected; the handler then returns and the
            // previous list stays shown.
            if (elementCategory == null) return;

            this.chbAllElementEmptyValue.ItemsSource = elementCategory.ElementTypes;
            // Prefix editing is allowed only for the OST_DuctCurves category and is disabled for
            // every other one.
            this.txtPrefixEdit.IsEnabled = elementCategory.Category == BuiltInCategory.OST_DuctCurves;
        }

        private bool SearchPredicate(ElementTypeSelect el)
        {
            // Case-insensitive substring match, since both sides are lowered; for example "rect"
            // matches "Rectangular Duct".
            return el.Name.ToLower().Contains(textBoxSearch.Text.ToLower());
        }

        private void OnSearchKeyUp(object sender, KeyEventArgs e)
        {
            var elementCategory = this.cbElementTypes.SelectedItem as ElementCategoryModel;
            var list = elementCategory?.ElementTypes;

            if (list == null)
                return;

            // Empty search restores the category's own collection. A filter builds a new List
            // holding the same ElementTypeSelect objects, so ticking a box still changes the
            // category's items.
            if (string.IsNullOrEmpty(textBoxSearch.Text))
                this.chbAllElementEmptyValue.ItemsSource = elementCategory.ElementTypes;
            else
                this.chbAllElementEmptyValue.ItemsSource = list.OfType<ElementTypeSelect>().Where(SearchPredicate).ToList();

            // Returns keyboard focus to the search box after the list is replaced.
            textBoxSearch.Focus();
        }

        private void OnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            ToggleAllSelected(true);
        }

        private void OnUnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            ToggleAllSelected(false);
        }

        private void ToggleAllSelected(bool value)
        {
            // Walks only the items currently shown, so with a filter active only the matching
            // types are ticked or unticked.
            foreach (var item in this.chbAllElementEmptyValue.Items)
            {
                var ducTypeSelect = item as ElementTypeSelect;
                if (ducTypeSelect == null) continue;
                ducTypeSelect.Selected = value;
            }
        }

        private void OnApply_Click(object sender, RoutedEventArgs e)
        {
            // Saves with the window left open and greys Apply until the next model change.
            _controls.SaveSetting(_setting, true);
            btnApply.IsEnabled = false;
        }

        private void OnOK_Click(object sender, RoutedEventArgs e)
        {
            // Saves even when nothing has changed, then closes with true.
            _controls.SaveSetting(_setting, true);
            this.DialogResult = true;
            this.Close();
        }
    }
}
