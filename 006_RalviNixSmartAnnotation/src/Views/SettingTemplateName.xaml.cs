/*
 * A modal dialog that asks for a setting template file name. Save, or Enter in the text box,
 * checks the name with IO.IsFileNameValid. A valid name closes the dialog with DialogResult true.
 * An invalid one shows a message and keeps it open, and callers read FileName after a true result.
 */
using System.Windows;
using System.Windows.Input;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities.Utility;
using RalviNix.SmartAnnotation.Properties;

namespace RalviNix.SmartAnnotation.Views
{
    public partial class SettingTemplateName
    {
        public string FileName => TextBlockFileName.Text;

        public SettingTemplateName()
        {
            InitializeComponent();
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void BtnSave_OnClick(object sender, RoutedEventArgs e)
        {
            if (!ValidateFileName()) return;
            DialogResult = true;
            Close();
        }

        private bool ValidateFileName()
        {
            if (IO.IsFileNameValid(FileName)) return true;
            MessageBox.Show(Properties.Resources.InvalidFileNameMessage, Properties.Resources.InvalidFileNameTitle, MessageBoxButton.OK);
            return false;
        }

        private void TextBlockFileName_OnKeyDown(object sender, KeyEventArgs e)
        {
            // A null event argument is passed because the save handler never reads it.
            if (e.Key == Key.Enter) BtnSave_OnClick(sender, null);
        }
    }
}
