/*
 * A checkable entry holding its own Id, a system type Id and a name. Selected is a plain true or
 * false that raises PropertyChanged only when it actually changes. There is no equality override,
 * so instances compare by reference.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RalviNix.SmartAnnotation.ViewModels
{
    public class MepSystemModel : INotifyPropertyChanged
    {
        public long Id { get; set; }

        public long SystemTypeId { get; set; }

        public string Name { get; set; }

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
    }
}
