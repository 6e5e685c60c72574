/*
 * A named, checkable filter entry identified by a numeric Id, which raises PropertyChanged only
 * when Selected actually changes.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RalviNix.SmartAnnotation.ViewModels
{
    public class ElementFilterModel : INotifyPropertyChanged
    {
        public string Name { get; set; }

        public long Id { get; set; }

        private bool _selected;

        public bool Selected
        {
            get => _selected;
            set
            {
                if (_selected == value)
                    return;
                _selected = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Identity rests on Id alone, and Name and Selected are ignored. Any object that is not an
        /// ElementFilterModel compares unequal, because the cast yields a null Id.
        /// </summary>
        public override bool Equals(object other)
        {
            if (other is null)
                return false;

            return Id == (other as ElementFilterModel)?.Id;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        /// <summary>
        /// Returning Name lets a list without an item template show the entry's name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
