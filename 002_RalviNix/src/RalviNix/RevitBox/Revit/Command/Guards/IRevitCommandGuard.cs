using RalviNix.RevitBox.Revit.Command;

namespace RalviNix.RevitBox.Revit.Command.Guards
{
    /// <summary>
    /// Revit command guard.
    /// </summary>
    public interface IRevitCommandGuard
    {
        /// <summary>
        /// True if given <paramref name="commandInfo"/> can be executed.
        /// </summary>
        bool CanExecute(ICommandInfo commandInfo);
    }
}
