using System.ComponentModel;
using RalviNix.SmartAnnotation.Extensions;

namespace RalviNix.SmartAnnotation.Models
{
    /// <summary>
    /// One wire shape in a tag's wire shape filter, with whether it is selected (null when the
    /// tags shown together disagree).
    /// </summary>
    public class WireShapeModel : INotifyPropertyChanged
    {
        private bool? _selected;

        public bool? Selected
        {
            get => _selected;
            set
            {
                if (_selected == value)
                    return;

                _selected = value;
                OnPropertyChanged(nameof(Selected));
            }
        }

        public WireShape WireShape { get; }

        public string Title { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        public WireShapeModel(WireShape wireShape)
        {
            WireShape = wireShape;
            Title = wireShape.GetEnumDescription();
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
