using System.Windows.Input;

namespace RalviNix.RevitBox.Mvvm.Interfaces
{

    /// <summary>
    /// A command whose sole purpose is to relay its functionality to other objects by invoking delegates. The
    /// default return value for the CanExecute method is 'true'.
    /// </summary>
    public interface IRelayCommand : ICommand
    {
        /// <summary>
        /// Raises the <see cref="ICommand.CanExecuteChanged"/> event.
        /// For further information see <see cref="RelayCommand.NotifyCanExecuteChanged"/>.
        /// </summary>
        void NotifyCanExecuteChanged();
    }
}
