/*
 * Shared base that raises PropertyChanged; when called with no argument, it reports the calling
 * property's name through CallerMemberName.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RalviNix.SmartAnnotation.ViewModels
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
