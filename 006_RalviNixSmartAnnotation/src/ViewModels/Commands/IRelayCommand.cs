/*
 * Extends ICommand with NotifyCanExecuteChanged; the generic form adds CanExecute and Execute
 * overloads typed on T.
 */
using System.Windows.Input;

namespace RalviNix.SmartAnnotation.ViewModels.Commands
{
    public interface IRelayCommand: ICommand
    {
        void NotifyCanExecuteChanged();
    }

    public interface IRelayCommand<in T> : IRelayCommand
    {
        bool CanExecute(T parameter);
        void Execute(T parameter);
    }
}
