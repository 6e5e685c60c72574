using System.ComponentModel;
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Models
{
    /// <summary>
    /// A family type in the masked-types list of the legacy tag settings, with its check state.
    /// </summary>
    public class FamilyTypeSelect : INotifyPropertyChanged
    {
        private bool _selected;

        public string Name { get; set; }

        public BuiltInCategory Category { get; set; }

        public bool Selected
        {
            get => _selected;
            set
            {
                if (_selected == value) return;
                _selected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Selected)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
