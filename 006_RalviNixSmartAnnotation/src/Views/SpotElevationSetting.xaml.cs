/*
 * Edits spot elevation arrangement settings for a Revit document. LoadSetting converts the stored
 * distance from feet into the document's length display units, builds the family type tree from
 * the stored type names, and binds the model. SaveSetting reads the model and tree back into a new
 * setting and converts the distance back to feet. The two Adjust overloads are inverse
 * conversions, so a value survives a load and save unchanged. Checkbox changes are forwarded as
 * PropertyChanged events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Controls;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.ViewModels;
using Binding = System.Windows.Data.Binding;

namespace RalviNix.SmartAnnotation.Views
{
    public partial class SpotElevationSetting : UserControl, INotifyPropertyChanged
    {
        readonly Document _document;
        readonly ArrangerSetting _arrangerSetting;

        public event PropertyChangedEventHandler PropertyChanged;

        public SpotElevationSetting(Document document, List<ElementCategoryModel> categories)
        {
            InitializeComponent();
            _document = document;
            _arrangerSetting = new ArrangerSetting(document, categories);
            CaptionLabels();
        }

        void CaptionLabels()
        {
            var units = _document.GetUnits();
            var formatOptions = units.GetFormatOptions(UnitType.UT_Length);
            distanceRuleUnitLabel.Content = LabelUtils.GetLabelFor(formatOptions.DisplayUnits);
            distanceRuleUnitLabel.ToolTip = LabelUtils.GetLabelFor(formatOptions.DisplayUnits);
        }

        void CheckBox_StateChanged(object sender, RoutedEventArgs e)
        {
            // Raised with the checkbox as sender and null event args, so listeners get no property
            // name.
            PropertyChanged?.Invoke(sender, null);
        }

        internal void LoadSetting(SpotElevationSettingModel setting)
        {
            // Converts the model's distance in place before binding, so the UI shows display
            // units.
            Adjust(setting);
            // Only the names of selected types are passed in; CreateModel returns the types with
            // their Selected flags, which are wrapped as tree items.
            var model = _arrangerSetting.CreateModel(setting.SelectedFamilyTypes.Where(f => f.Selected == true).Select(f => f.Name).ToList());
            elementTree.BindFamilyTypes(model.Select(f => new FamilyTypeSelectViewModel(f.Name, f.Category, null) { Selected = f.Selected }));
            DataContext = setting;
        }

        internal RalviNix.SmartAnnotation.Controls.SpotElevationSetting SaveSetting()
        {
            // A disabled control yields a default setting and ignores whatever the UI shows.
            if (!this.IsEnabled) return new RalviNix.SmartAnnotation.Controls.SpotElevationSetting();
            var model = DataContext as SpotElevationSettingModel;
            var setting = new RalviNix.SmartAnnotation.Controls.SpotElevationSetting()
            {
                DirectionRule = model.DirectionRule,
                DistanceRule = model.DistanceRule,
                DistanceRuleValue = model.DistanceRule ? model.DistanceRuleValue : 0,
                RouteRule = model.RouteRule,
                SelectedFamilyTypes = elementTree.GetSelectedFamilyTypesList().Where(f => f.Selected).Select(f => f.Name).ToList(),
            };
            // Converts back to feet for storage; for example, 304.8 entered with millimetre
            // display units is stored as 1.
            Adjust(setting);
            return setting;
        }

        void Adjust(SpotElevationSettingModel model)
        {
            var units = _document.GetUnits();
            var formatOptions = units.GetFormatOptions(UnitType.UT_Length);
            model.DistanceRuleValue = UnitUtils.Convert(model.DistanceRuleValue, DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES, formatOptions.DisplayUnits);
        }

        void Adjust(RalviNix.SmartAnnotation.Controls.SpotElevationSetting setting)
        {
            var units = _document.GetUnits();
            var formatOptions = units.GetFormatOptions(UnitType.UT_Length);
            setting.DistanceRuleValue = UnitUtils.Convert(setting.DistanceRuleValue, formatOptions.DisplayUnits, DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES);
        }

        void Button_Click(object sender, RoutedEventArgs e)
        {
            elementTree.CheckAllItems();
        }

        void btnMaskCheckNone_Click(object sender, RoutedEventArgs e)
        {
            elementTree.CheckNoneItems();
        }

        void MaskTypesFilterTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Re-filters the tree on every keystroke.
            elementTree.FilterTypes(MaskTypesFilterTextBox.Text);
        }
    }
}
