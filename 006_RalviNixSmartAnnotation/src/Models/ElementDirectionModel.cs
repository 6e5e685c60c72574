/*
 * Wraps one ElementDirection value for binding, with a fixed display title and a three-state
 * selection flag. The title is read once at construction from the enum's description and never
 * changes afterwards.
 */
using System.ComponentModel;
using RalviNix.SmartAnnotation.Controls;
using RalviNix.SmartAnnotation.Helpers;

namespace RalviNix.SmartAnnotation.Models
{
    public class ElementDirectionModel : INotifyPropertyChanged
    {
        bool? selected;
        /// <summary>
        /// Nullable, so a bound checkbox can show a third, undetermined state besides on and off.
        /// </summary>
        public bool? Selected
        {
            get => selected;
            set
            {
                // Assigning the current value, including null over null, raises no PropertyChanged
                // event.
                if (selected == value) return;
                selected = value;
                OnPropertyChanged("Selected");
            }
        }

        public ElementDirection Direction { get; }
        public string Title { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        public ElementDirectionModel(ElementDirection direction)
        {
            Direction = direction;
            Title = GeneralAnnotationMethods.GetEnumDescription(direction);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
