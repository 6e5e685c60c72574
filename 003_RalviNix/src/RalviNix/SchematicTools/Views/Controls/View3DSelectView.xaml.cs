/*
 * Modal dialog that lists the supplied views in a combo box, preselects the first one, and reports
 * the user's choice through SelectedView.
 */
using System.Collections.Generic;
using System.Windows;
using RalviNix.SchematicTools.Models;

namespace RalviNix.SchematicTools.Views.Controls
{
    public partial class View3DSelectView : Window
    {
        private readonly IEnumerable<RevitViewModel> _viewModels;

        public View3DSelectView(IEnumerable<RevitViewModel> viewModels)
        {
            InitializeComponent();

            _viewModels = viewModels;
            viewComboBox.ItemsSource = _viewModels;
            viewComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Null when nothing is selected.
        /// </summary>
        public RevitViewModel SelectedView => viewComboBox.SelectedItem as RevitViewModel;

        /// <summary>
        /// Setting DialogResult closes the window and becomes the value that ShowDialog returns.
        /// </summary>
        private void OK_OnClick(object sender, RoutedEventArgs e) { DialogResult = true; }
        private void Cancel_OnClick(object sender, RoutedEventArgs e) { DialogResult = false; }
    }
}
