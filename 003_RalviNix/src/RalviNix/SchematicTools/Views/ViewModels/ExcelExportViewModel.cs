/*
 * Holds the export dialog's bindable state: a file name that raises change notification, and two
 * observable collections filled once from the constructor's sequences.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using RalviNix.RevitBox.Mvvm;
using RalviNix.SchematicTools.Exporters;

namespace RalviNix.SchematicTools.Views.ViewModels
{
    /// <summary>
    /// The export dialog's state: the file to write, the properties offered and those chosen.
    /// </summary>
    public class ExcelExportViewModel : BaseViewModel
    {
        private string _fileName;

        public ExcelExportViewModel(IEnumerable<IExportProperty> allParameters, IEnumerable<IExportProperty> selectedParameters)
        {
            // A null sequence gives an empty collection, so bindings never see null; the items are
            // copied, so later changes to the passed sequences do not show here.
            AllParameters = new ObservableCollection<IExportProperty>(allParameters ?? new List<IExportProperty>());
            SelectedParameters = new ObservableCollection<IExportProperty>(selectedParameters ?? new List<IExportProperty>());
        }

        public string FileName
        {
            get => _fileName;
            set
            {
                _fileName = value;
                // Notifies after storing, so the binding reads the new value; it fires even when
                // the name is unchanged.
                OnPropertyChanged(nameof(FileName));
            }
        }

        public ObservableCollection<IExportProperty> AllParameters { get; }

        public ObservableCollection<IExportProperty> SelectedParameters { get; }
    }
}
