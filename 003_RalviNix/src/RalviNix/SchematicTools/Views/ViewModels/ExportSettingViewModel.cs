using RalviNix.RevitBox.Mvvm;

namespace RalviNix.SchematicTools.Views.ViewModels
{
    /// <summary>
    /// A settings row's value (the grid's Value column).
    /// </summary>
    public abstract class ExportSettingViewModel : BaseViewModel
    {
        public abstract double Parameter2 { get; set; }
    }
}
