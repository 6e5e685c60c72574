/*
 * Carries one invocation's Revit command data and concrete command type, so guards and the command
 * body see the same context.
 */
using System;
using Autodesk.Revit.UI;
using RalviNix.RevitBox.IoC;
using RalviNix.RevitBox.Revit.Command;

// ReSharper disable once CheckNamespace
namespace CommandSupport {
    class CommandInfo : ICommandInfo {
        readonly ExternalCommandData _commandData;
        readonly Type _commandType;
        readonly IContainerResolver _container;

        public CommandInfo(ExternalCommandData commandData, Type commandType) {
            _commandData = commandData;
            _commandType = commandType;
        }

        public ExternalCommandData CommandData { get { return _commandData; } }

        /// <summary>
        /// Guards read their attributes from this type, so it must be the concrete command class,
        /// as RevitCommand supplies through GetType().
        /// </summary>
        public Type CommandType { get { return _commandType; } }

        public IContainerResolver Container { get { return _container; } }
    }
}
