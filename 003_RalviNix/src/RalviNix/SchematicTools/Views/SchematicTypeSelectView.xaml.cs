/*
 * Modal picker for a schematic type. The combo box shows the given list with its first entry
 * preselected. OK copies the selected item into SelectedType before closing with a true dialog
 * result, and Cancel closes with false and leaves SelectedType unset.
 */
using RalviNix.SchematicTools.Models.Schematic.Graph;
using System.Collections.Generic;
using System.Windows;

namespace RalviNix.SchematicTools.Views
{
    /// <summary>
    /// SchematicTypeSelectView.xaml の相互作用ロジック
    /// </summary>
    public partial class SchematicTypeSelectView : Window
    {
        /// <summary>
        /// Assigned only in OK_Click, so read it only after the dialog returns true.
        /// </summary>
        public SchematicType SelectedType { get; private set; }
        #region Constructor

        public SchematicTypeSelectView(IList<SchematicType> types)
        {
            InitializeComponent();
            this.TypeComboBox.ItemsSource = types;
            this.TypeComboBox.SelectedIndex = 0;
        }
        #endregion

        #region Event Handler
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            this.SelectedType = (SchematicType)this.TypeComboBox.SelectedItem;
            DialogResult = true;
        }
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
        #endregion
    }
}
