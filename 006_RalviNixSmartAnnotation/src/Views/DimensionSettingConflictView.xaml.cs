/*
 * Dialog that lists the element types of one dimension reference setting in a tree so the user can
 * change which types are selected. Cancel restores every type flagged Missing to its DefaultValue
 * and returns false. OK sets the setting's Message and returns true, keeping the edited
 * selections.
 */
using System.Linq;
using System.Windows;
using RalviNix.SmartAnnotation.ViewModels;

namespace RalviNix.SmartAnnotation.Views
{
    /// <summary>
    /// Interaction logic for DimensionSettingConflictView.xaml
    /// </summary>
    public partial class DimensionSettingConflictView : Window
    {
        private DimensionReferenceSettingViewModel _dimensinSetting;

        public DimensionSettingConflictView(DimensionReferenceSettingViewModel dimensionViewModel)
        {
            InitializeComponent();
            _dimensinSetting = dimensionViewModel;
            ElementTypesTree.ItemsSource = _dimensinSetting.ElementTypes;
            // The tree's pick-from-view button is collapsed, so only the listed types can be
            // changed here.
            ElementTypesTree.ButtonPickFromView.Visibility = Visibility.Collapsed;
            Title = $"Element Types - " + _dimensinSetting.FirstReference?.Title;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Only Missing types are reset, so changes the user made to other types in the tree
            // stay even after Cancel.
            foreach (var type in _dimensinSetting.ElementTypes.Where(t => t.Missing))
            {
                type.Selected = type.DefaultValue;
            }

            DialogResult = false;
            Close();
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            var collisionChanged = _dimensinSetting.ElementTypes.Any(t => t.Missing && t.Selected != t.DefaultValue);
            _dimensinSetting.Message = "Dimension will be created for the selected types";
            DialogResult = true;
            Close();
        }
    }
}
