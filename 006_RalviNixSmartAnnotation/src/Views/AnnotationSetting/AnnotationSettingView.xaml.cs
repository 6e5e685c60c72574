/*
 * Code-behind that takes its height from the view model, binds to it, and closes when the view
 * model raises a dialog result.
 */
using System.Windows;

namespace RalviNix.SmartAnnotation.Views.AnnotationSetting
{
    /// <summary>
    /// Interaction logic for AnnotationSettingView.xaml
    /// </summary>
    public partial class AnnotationSettingView : Window
    {
        public AnnotationSettingView(AnnotationSettingViewModel viewModel)
        {
            Height = viewModel.ViewHeight;
            InitializeComponent();
            // Setting DialogResult closes a ShowDialog window.
            viewModel.OnSetDialogResult += ViewModel_OnSetDialogResult;
            DataContext = viewModel;
        }

        private void ViewModel_OnSetDialogResult(bool result)
        {
            DialogResult = result;
        }
    }
}
