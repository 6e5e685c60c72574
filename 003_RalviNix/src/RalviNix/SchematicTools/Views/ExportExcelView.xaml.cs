/*
 * Code-behind for the Excel export dialog, whose DataContext is the view model passed in. OK
 * closes the dialog with a true result only when the view model has a file name; otherwise it
 * shows a warning and puts focus back on the file name box. Typing in the filter box narrows the
 * default view of AllParameters. An item passes only if its title contains every space-separated
 * keyword, ignoring case.
 */
using RalviNix.SchematicTools.Exporters;
using RalviNix.SchematicTools.Views.ViewModels;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace RalviNix.SchematicTools.Views
{
    /// <summary>
    /// ExportExcelView.xaml の相互作用ロジック
    /// </summary>
    public partial class ExportExcelView : Window
    {
        #region Constructor

        public ExportExcelView(ExcelExportViewModel viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
        }
        #endregion

        #region Event Handler

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty((this.DataContext as ExcelExportViewModel).FileName))
            {
                MessageBox messageBox = new MessageBox();
                messageBox.Show(Properties.Resources.SelectFileWarningMessage,
                    Properties.Resources.SelectFileWarningCaption,
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
                // Returning here without setting DialogResult keeps the dialog open so the user
                // can pick a file.
                FileNameTextBox.Focus();
                return;
            }
            DialogResult = true;
        }
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
        private void filterBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The default view is the one that controls bound directly to the collection use, so
            // setting its Filter changes what they display.
            ICollectionView view = CollectionViewSource.GetDefaultView((this.DataContext as ExcelExportViewModel).AllParameters);
            if (string.IsNullOrWhiteSpace(FilterTextBox.Text))
            {
                view.Filter = null;
            }
            else
            {
                // Splitting on single spaces turns doubled spaces into empty strings, which every
                // title contains, so they do not narrow the result: "PIPE  SIZE" gives {"PIPE",
                // "", "SIZE"}.
                string[] keyword = FilterTextBox.Text.ToUpper().Split(' ');
                // cell property search
                view.Filter = (obj) =>
                {
                    IExportProperty item = obj as IExportProperty;
                    // Objects that are not IExportProperty, or have a null Title, fall through to
                    // false and are hidden.
                    return keyword.All(word => item?.Title?.ToUpper().Contains(word) ?? false);
                };
            }
        }
        #endregion
    }
}
