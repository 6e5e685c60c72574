using System;

namespace RalviNix.RevitBox.Revit.Command
{
    /// <summary>
    /// Error handler of the command execution exception.
    /// </summary>
    public interface IRevitCommandErrorHandler
    {
        /// <summary>
        /// Handle exception.
        /// </summary>
        /// <param name="commandInfo">info of command</param>
        /// <param name="exception">exception</param>
        void Handle(ICommandInfo commandInfo, Exception exception);
    }
}
