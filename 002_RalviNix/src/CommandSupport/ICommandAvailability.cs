using RalviNix.RevitBox.Revit.Command;

namespace CommandSupport
{
    /// <summary>
    /// Decides whether a command is available.
    /// </summary>
    internal interface ICommandAvailability
    {
        /// <summary>
        /// True if the command described by <paramref name="commandInfo"/> is available.
        /// </summary>
        bool IsAvailable(ICommandInfo commandInfo);
    }
}
