using System.Windows;
using RalviNix.SmartAnnotation.ViewModels;

namespace RalviNix.SmartAnnotation.Views
{
    /// <summary>
    /// The job rows of the batch commands, each with its action, arrangement mode, setting template and status;
    /// Accept closes the window with DialogResult true.
    /// </summary>
    public partial class AnnotationJobsView : Window
    {
        private readonly AnnotationJobsViewModel _viewModel;

        public AnnotationJobsView(AnnotationJobsViewModel viewModel)
        {
            InitializeComponent();
            DataContext = _viewModel = viewModel;
        }

        private void Clear_Click(object sender, RoutedEventArgs e) => _viewModel.Clear();

        private void Accept_Click(object sender, RoutedEventArgs e) => DialogResult = true;
    }
}
