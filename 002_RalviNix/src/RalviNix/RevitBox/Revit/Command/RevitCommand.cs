/*
 * Revit entry point that wraps a typed command body: it builds a CommandInfo for the concrete
 * type, checks guard attributes, calls the subclass Execute, turns exceptions into Failed when an
 * error handler exists, and disposes itself afterwards.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RalviNix.RevitBox.Revit.Command;
using CommandSupport;

// ReSharper disable once CheckNamespace
namespace RalviNix.RevitBox.Revit.Command {
    public abstract class RevitCommand : IExternalCommand, IDisposable {
        readonly IRevitCommandErrorHandler _errorHandler;
        private readonly ICommandAvailability _guard;

        public abstract Result Execute(ICommandInfo commandInfo, ref string message, ElementSet elements);

        protected RevitCommand(IRevitCommandErrorHandler errorHandler) {
            _errorHandler = errorHandler;
            _guard = new CommandGuardChecker();
        }

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) {
            var commandInfo = new CommandInfo(commandData, GetType());

            try {
                // A refusing guard yields Cancelled without running the body; exceptions thrown by
                // guards reach the same catch.
                return _guard.IsAvailable(commandInfo) ? Execute(commandInfo, ref message, elements) : Result.Cancelled;
            } catch (Exception ex) {
                if (_errorHandler != null) {
                    _errorHandler.Handle(commandInfo, ex);
                    return Result.Failed;
                }

                // Without a handler the exception is rethrown, keeping its original stack trace.
                throw;
            } finally {
                // Dispose errors are swallowed so they cannot replace the command's result or its
                // exception.
                try {
                    Dispose();
                } catch (Exception) {}
            }
        }

        public virtual void Dispose() {}
    }
}
