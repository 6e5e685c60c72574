using System.Windows.Controls;

namespace RalviNix.SchematicTools.Controls.Editors
{
    /// <summary>
    /// Parameter grid of the settings window: a value cell goes into edit on the first click.
    /// </summary>
    public class CustomDataGrid : DataGrid
    {
        protected override void OnCurrentCellChanged(System.EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            if (CurrentColumn != null && !CurrentColumn.IsReadOnly)
                BeginEdit();
        }
    }
}
