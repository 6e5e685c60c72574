/*
 * User control holding the dimension settings grid and an element type filter tree. When a
 * selection filter is assigned, its SelectionRequested and SelectionEnded events are passed on as
 * WindowStateChangeRequested with Minimized and Normal. A listener can use this to minimize the
 * host window while elements are picked and restore it afterwards. Each row's delete button
 * removes that row's view model from the grid's ItemsSource.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using RalviNix.SmartAnnotation.ViewModels;

namespace RalviNix.SmartAnnotation.Views
{
    /// <summary>
    /// Interaction logic for DimensionSettingControl.xaml
    /// </summary>
    public partial class DimensionSettingControl : UserControl
    {
        /// <summary>
        /// Registered to bind two-way by default, so a binding with no explicit Mode writes changes
        /// back to its source. The default value is false.
        /// </summary>
        public static readonly DependencyProperty IsChainDimensionProperty =
            DependencyProperty.Register("IsChainDimension", typeof(bool), typeof(DimensionSettingControl),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public bool IsChainDimension
        {
            get { return (bool)GetValue(IsChainDimensionProperty); }
            set { SetValue(IsChainDimensionProperty, value); }
        }

        public event WindowStateChangeRequest WindowStateChangeRequested;

        public Filters.IElementTypeSelectionFilter ElementTypeSelectionFilter
        {
            get => ElementTypeFilterTree.SelectionFilter;
            // Each assignment attaches both handlers to the filter the tree now holds. That lets
            // the host be told when picking starts and when it ends.
            set
            {
                ElementTypeFilterTree.SelectionFilter = value;
                ElementTypeFilterTree.SelectionFilter.SelectionRequested += SelectionFilter_SelectionRequested;
                ElementTypeFilterTree.SelectionFilter.SelectionEnded += ElementTypeSelectionFilter_SelectionEnded;
            }
        }

        private void ElementTypeSelectionFilter_SelectionEnded()
        {
            WindowStateChangeRequested?.Invoke(WindowState.Normal);
        }

        private void SelectionFilter_SelectionRequested()
        {
            WindowStateChangeRequested?.Invoke(WindowState.Minimized);
        }

        public DimensionSettingControl()
        {
            InitializeComponent();
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            var buttonDataContext = button.DataContext;

            // Clicks from rows whose DataContext is not a DimensionReferenceSettingViewModel are
            // ignored.
            if (!(buttonDataContext is DimensionReferenceSettingViewModel dataContext))
                return;

            // The row is removed only when ItemsSource is an ObservableCollection of these view
            // models. With any other collection type nothing happens.
            if (DataGridDimensions.ItemsSource is ObservableCollection<DimensionReferenceSettingViewModel> source)
            {
                source.Remove(dataContext);
            }
        }
    }
}
