using System;
using Autodesk.Revit.UI;
using RalviNix.RevitBox.IoC;

namespace RalviNix.RevitBox.Revit.Command
{
    /// <summary>
    /// Revit command info.
    /// </summary>
    public interface ICommandInfo
    {
        /// <summary>
        /// The data of command execution.
        /// </summary>
        ExternalCommandData CommandData { get; }
        /// <summary>
        /// The type of command.
        /// </summary>
        Type CommandType { get; }
        /// <summary>
        /// The container of command.
        /// </summary>
        IContainerResolver Container { get; }
    }
}
