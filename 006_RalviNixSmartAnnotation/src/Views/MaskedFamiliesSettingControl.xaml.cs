/*
 * A settings control that shows a MaskFamiliesViewModel's families as a checkable type list and
 * edits its link-elements flag. Assigning MaskFamilies runs SetDataSource, which copies
 * IncludeLinkElements into CheckBoxLink and passes Families to the MaskCategories child. The
 * check-all, check-none, filter, revert and default actions are all handled by MaskCategories.
 * Only the checkbox writes back to the view model.
 */
using System.Windows;
using System.Windows.Controls;
using RalviNix.SmartAnnotation.ViewModels;
using ModernWpf.Controls;

namespace RalviNix.SmartAnnotation.Views
{
    public partial class MaskedFamiliesSettingControl
    {
        /// <summary>
        /// WPF runs SetDataSource only when the assigned value differs from the current one,
        /// starting from the null default.
        /// </summary>
        public static readonly DependencyProperty MaskFamiliesProperty =
            DependencyProperty.Register("MaskFamilies", typeof(MaskFamiliesViewModel),
                typeof(MaskedFamiliesSettingControl), new PropertyMetadata(null, SetDataSource));

        public MaskFamiliesViewModel MaskFamilies
        {
            get => (MaskFamiliesViewModel)GetValue(MaskFamiliesProperty);
            set => SetValue(MaskFamiliesProperty, value);
        }


        public MaskedFamiliesSettingControl()
        {
            InitializeComponent();
        }

        private static void SetDataSource(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var source = d as MaskedFamiliesSettingControl;
            var viewModel = (MaskFamiliesViewModel)e.NewValue;
            source?.Init(viewModel);
        }

        private void Init(MaskFamiliesViewModel viewModel)
        {
            // A null view model is ignored, so clearing the property leaves the previously shown
            // families and checkbox state on screen.
            if (viewModel == null) return;

            CheckBoxLink.IsChecked = viewModel.IncludeLinkElements;
            MaskCategories.BindFamilyTypes(viewModel.Families);
        }

        private void BtnMaskCheckAll_OnClick(object sender, RoutedEventArgs e)
        {
            MaskCategories.CheckAllItems();
        }

        private void BtnMaskCheckNone_OnClick(object sender, RoutedEventArgs e)
        {
            MaskCategories.CheckNoneItems();
        }

        private void MaskTypesFilterTextBox_OnTextChanged(AutoSuggestBox sender, AutoSuggestBoxTextChangedEventArgs args)
        {
            MaskCategories.FilterTypes(MaskTypesFilterTextBox.Text);
        }

        private void ButtonRevert_OnClick(object sender, RoutedEventArgs e)
        {
            MaskCategories.RevertCheckedItems();
        }

        private void ButtonDefault_OnClick(object sender, RoutedEventArgs e)
        {
            MaskCategories.RestoreCheckedItemsToDefault();
        }

        private void CheckBoxLink_OnCheckChanged(object sender, RoutedEventArgs e)
        {
            // Toggling the checkbox before any view model is assigned changes nothing.
            if (MaskFamilies == null) return;
            // An indeterminate (null) checkbox state is saved as false.
            MaskFamilies.IncludeLinkElements = CheckBoxLink.IsChecked.GetValueOrDefault();
        }
    }
}
