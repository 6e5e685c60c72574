using System.Windows.Controls;
using Microsoft.Win32;
using RalviNix.SchematicTools.Views.ViewModels;

namespace RalviNix.SchematicTools.Views.Controls
{
    /// <summary>
    /// Browse button of the export dialog: the chosen .xlsx path becomes the view model's FileName.
    /// </summary>
    public class ExcelFileBrowseControl : Button
    {
        public ExcelFileBrowseControl()
        {
            Content = "...";
        }

        protected override void OnClick()
        {
            var dialog = new SaveFileDialog { Filter = "Excel (*.xlsx)|*.xlsx", DefaultExt = ".xlsx" };
            if (dialog.ShowDialog() == true && DataContext is ExcelExportViewModel model)
                model.FileName = dialog.FileName;
            base.OnClick();
        }
    }
}
