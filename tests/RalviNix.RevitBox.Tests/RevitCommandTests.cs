/*
 * Tests RevitCommand's IExternalCommand entry point, which Revit would call. Guard attributes on
 * the concrete command class decide whether Execute runs at all. An exception from Execute goes to
 * the IRevitCommandErrorHandler and gives Failed, or reaches the caller when there is no handler.
 * Dispose is called in every one of these cases, and the command info reports the concrete class,
 * not the base class.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RalviNix.RevitBox.Revit.Command;
using RalviNix.RevitBox.Revit.Command.Guards;
using Xunit;

namespace RalviNix.RevitBox.Tests
{
    public class RevitCommandTests
    {
        /// <summary>
        /// Guard attributes whose answers are fixed, so that only the order and combination of
        /// guards are under test.
        /// </summary>
        private sealed class Refuse : RevitCommandGuardAttribute
        {
            public override bool CanExecute(ICommandInfo commandInfo) => false;
        }

        private sealed class Allow : RevitCommandGuardAttribute
        {
            public override bool CanExecute(ICommandInfo commandInfo) => true;
        }

        /// <summary>
        /// Records what it was given, so the test can check the exception and the command info it
        /// was called with.
        /// </summary>
        private sealed class Handler : IRevitCommandErrorHandler
        {
            public ICommandInfo Info;
            public Exception Exception;
            public void Handle(ICommandInfo commandInfo, Exception exception) { Info = commandInfo; Exception = exception; }
        }

        /// <summary>
        /// The Ran, Disposed and Throw fields let each test see whether Execute and Dispose were
        /// called and make Execute fail on demand.
        /// </summary>
        private class Command : RevitCommand
        {
            public Command(IRevitCommandErrorHandler handler) : base(handler) { }
            public bool Ran, Disposed;
            public Exception Throw;
            public override Result Execute(ICommandInfo commandInfo, ref string message, ElementSet elements)
            {
                Ran = true;
                if (Throw != null) throw Throw;
                // The message carries the type the command info reports, so the caller can see
                // which class it names.
                message = commandInfo.CommandType.Name;
                return Result.Succeeded;
            }
            public override void Dispose() => Disposed = true;
        }

        [Allow]
        private sealed class AllowedCommand : Command { public AllowedCommand(IRevitCommandErrorHandler h) : base(h) { } }

        /// <summary>
        /// One refusing guard among allowing ones is enough to cancel the command.
        /// </summary>
        [Allow, Refuse]
        private sealed class RefusedCommand : Command { public RefusedCommand(IRevitCommandErrorHandler h) : base(h) { } }

        /// <summary>
        /// The cast goes through the IExternalCommand entry point, with the guards, error handling
        /// and disposal, rather than the Execute overload that takes an ICommandInfo.
        /// </summary>
        private static Result Run(Command command, out string message)
        {
            message = null;
            return ((IExternalCommand)command).Execute(new ExternalCommandData(), ref message, new ElementSet());
        }

        [Fact]
        public void AllowedCommandRunsWithItsConcreteTypeAndIsDisposed()
        {
            var command = new AllowedCommand(new Handler());
            Assert.Equal(Result.Succeeded, Run(command, out var message));
            // The expected message is AllowedCommand rather than Command, so CommandType must be
            // the runtime type.
            Assert.Equal(nameof(AllowedCommand), message);
            Assert.True(command.Disposed);
        }

        [Fact]
        public void OneRefusingGuardCancelsWithoutRunning()
        {
            var command = new RefusedCommand(new Handler());
            Assert.Equal(Result.Cancelled, Run(command, out _));
            // A cancelled command is still disposed, but its Execute never runs.
            Assert.False(command.Ran);
            Assert.True(command.Disposed);
        }

        [Fact]
        public void ExceptionGoesToHandlerAndFails()
        {
            var handler = new Handler();
            var command = new AllowedCommand(handler) { Throw = new InvalidOperationException("boom") };
            Assert.Equal(Result.Failed, Run(command, out _));
            Assert.Equal("boom", handler.Exception.Message);
            // The error handler gets the same concrete type in its command info as Execute would.
            Assert.Equal(typeof(AllowedCommand), handler.Info.CommandType);
            Assert.True(command.Disposed);
        }

        [Fact]
        public void WithoutHandlerTheExceptionReachesTheHost()
        {
            // With a null handler the exception is thrown on to the caller, yet the command is
            // still disposed first.
            var command = new AllowedCommand(null) { Throw = new InvalidOperationException("boom") };
            Assert.Throws<InvalidOperationException>(() => Run(command, out _));
            Assert.True(command.Disposed);
        }
    }
}
