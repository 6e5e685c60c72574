/*
 * Dialog that lists a tag setting's element types in a tree so the user can confirm which ones to
 * tag. Cancel restores the default selection of types flagged as missing and returns false. OK
 * records a message on the view model and returns true.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.ViewModels;
using System.Linq;
using System.Windows;
using Visibility = System.Windows.Visibility;
using System.Windows.Controls;

namespace RalviNix.SmartAnnotation.Views
{
    /// <summary>
    /// Interaction logic for TagSettingConflictView.xaml
    /// </summary>
    public partial class TagSettingConflictView : Window
    {
        private TagPropertiesViewModel _tagSetting;

        public TagSettingConflictView(TagPropertiesViewModel viewModel)
        {
            InitializeComponent();
            _tagSetting = viewModel;
            ElementTypesTree.ItemsSource = viewModel.ElementTypes;
            // The pick-from-view button is hidden, so only the listed types can be chosen here.
            ElementTypesTree.ButtonPickFromView.Visibility = Visibility.Collapsed;
            Title = "Element Types - " + viewModel.Title;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Only missing types are reverted; choices made for other types in this dialog stay on
            // the view model.
            foreach (var item in _tagSetting.ElementTypes.Where(t => t.Missing))
            {
                item.Selected = item.DefaultValue;
            }
            DialogResult = false;
            Close();
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            _tagSetting.Message = "Selected types will be tagged";

            DialogResult = true;
            Close();
        }
    }
}
