/*
 * Base for view models that raise PropertyChanged; CallerMemberName fills in the name when a
 * setter calls OnPropertyChanged() without an argument.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RalviNix.RevitBox.Mvvm
{
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
