using System.Windows.Input;

namespace RalviNix.Revit.CompositeApplication.Common.UI;

public interface IRelayCommand : ICommand
{
    /// <summary>
    /// Call this after the CanExecute conditions change so that WPF asks again and updates bound
    /// controls.
    /// </summary>
    void NotifyCanExecuteChanged();
}

/// <summary>
/// Generic interface for the synchronous command with a single parameter of type T
/// </summary>
public interface IRelayCommand<in T> : IRelayCommand
{
    bool CanExecute(T parameter);

    void Execute(T parameter);
}
