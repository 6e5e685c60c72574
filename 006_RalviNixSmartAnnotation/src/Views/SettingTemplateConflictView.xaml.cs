/*
 * A dialog for reviewing a setting template whose referenced families or element types are
 * missing. The constructor gathers three conflict groups: missing mask families, dimension
 * references with missing element types, and tag settings with missing element types. Each row is
 * first reset to its defaults, and each group gets its own tab, which is collapsed when the group
 * is empty. Visible tabs are selected in the order arrangement, dimensions, tags, so the last
 * non-empty one ends up open. Resolve buttons open a dialog for a single row, and OK clears the
 * missing-type markers on the tag and dimension rows before closing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RalviNix.SmartAnnotation.ViewModels;

namespace RalviNix.SmartAnnotation.Views
{
    public partial class SettingTemplateConflictView
    {
        private readonly List<TagPropertiesViewModel> _tagSettings;
        private readonly List<FamilyTypeSelectViewModel> _familiesToAvoid;
        private readonly List<DimensionReferenceSettingViewModel> _dimensions;

        public SettingTemplateConflictView(SettingTemplateViewModel settingTemplate)
        {
            InitializeComponent();
            // Only families flagged Missing are listed, and their selection is reset to
            // DefaultValue before display.
            _familiesToAvoid = settingTemplate.MaskFamilies.Families.Where(t => t.Missing).ToList();
            _familiesToAvoid.ForEach(t => t.Selected = t.DefaultValue);
            // These are the template's own family view models, so checks made in the control
            // change the template directly.
            MaskElementSettingControl.MaskFamilies = new MaskFamiliesViewModel
            {
                Families = new System.ComponentModel.BindingList<FamilyTypeSelectViewModel>(_familiesToAvoid), IncludeLinkElements = false
            };
            // The link option does not apply here; Hidden rather than Collapsed keeps its layout
            // space.
            MaskElementSettingControl.CheckBoxLink.Visibility = Visibility.Hidden;
            TabItemArrangmentSettings.Visibility =
                _familiesToAvoid.Any() ? Visibility.Visible : Visibility.Collapsed;
            if(TabItemArrangmentSettings.Visibility == Visibility.Visible) SettingTabControl.SelectedItem = TabItemArrangmentSettings;

            _dimensions = GetDimensionsWithConfilict(settingTemplate);
            DataGridDimensionSettings.ItemsSource = _dimensions;
            // This tab is only ever collapsed here, never set visible, so when it shows it keeps
            // its initial Visibility.
            if (!_dimensions.Any()) TabItemDimensionSettings.Visibility = Visibility.Collapsed;
            if (TabItemDimensionSettings.Visibility == Visibility.Visible)
                SettingTabControl.SelectedItem = TabItemDimensionSettings;
            
            _tagSettings = GetTagSettingsWithConflict(settingTemplate);
            DataGridTagSettings.ItemsSource = _tagSettings;
            TabItemTagSettings.Visibility = _tagSettings.Any() ? Visibility.Visible : Visibility.Collapsed;
            if (TabItemTagSettings.Visibility == Visibility.Visible) SettingTabControl.SelectedItem = TabItemTagSettings;

            Title = @"Review new loaded families - " + settingTemplate.Name;
        }

        private List<DimensionReferenceSettingViewModel> GetDimensionsWithConfilict(
            SettingTemplateViewModel settingTemplate)
        {
           // Dimension references from every dimension setting are flattened into one list before
           // filtering.
           var result = settingTemplate.DimensionSettings.SelectMany(t => t.Dimensions).Where(d=>d.ElementTypesMissing).ToList();
           result.ForEach(c =>
           {
               c.Message = @"Review types for dimension creation";
               // Each row gets a review message and has ResolveMissinElementTypesByDefaultValue
               // run before the grid displays it.
               c.ResolveMissinElementTypesByDefaultValue();
           });

           return result;
        }

        private List<TagPropertiesViewModel> GetTagSettingsWithConflict(SettingTemplateViewModel settingTemplate)
        {
            var result = settingTemplate.TagSettings.Where(x => x.ElementTypesMissing).ToList();
            result.ForEach(c =>
            {
                c.Message = @"Review the types to be tagged";
                c.ResolveMissinElementTypesByDefaultValue();
            });
            return result;
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            // Only the OK path resets missing element types, and only for tag and dimension rows,
            // not the mask families.
            _tagSettings.ForEach(t => t.ResetMissingElementTypes());
            _dimensions.ForEach(t => t.ResetMissingElementTypes());
            Close();
        }

        private void BtnResolve_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            // The row's view model is carried in the button's Tag; any other Tag makes the click
            // do nothing.
            if (!(button?.Tag is TagPropertiesViewModel row)) return;
            var view = new TagSettingConflictView(row);
            view.ShowDialog();
        }

        private void ButtonResolveDimensionSetting_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if (!(button?.Tag is DimensionReferenceSettingViewModel row)) return;
            var view = new DimensionSettingConflictView(row);
            view.ShowDialog();
        }
    }
}
