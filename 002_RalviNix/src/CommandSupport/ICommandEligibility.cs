using RalviNix.RevitBox.Revit.Command;

namespace CommandSupport
{
    /// <summary>
    /// Decides whether a command is eligible to run.
    /// </summary>
    internal interface ICommandEligibility
    {
        /// <summary>
        /// True if the command described by <paramref name="commandInfo"/> is eligible.
        /// </summary>
        bool IsEligible(ICommandInfo commandInfo);
    }
}
