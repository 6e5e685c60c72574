/*
 * Tests the MVVM commands. RelayCommand runs an action when its predicate allows it and sends
 * exceptions from the action to an IIssueHandler instead of throwing them. RelayCommand<T> checks
 * that the parameter fits T before calling the action or the predicate. AsyncRelayCommand<T>
 * cannot be executed again while its task is running.
 */
using System.Windows.Input;
using RalviNix.RevitBox.Mvvm;
using Xunit;

namespace RalviNix.RevitBox.Tests
{
    public class RelayCommandTests
    {
        /// <summary>
        /// Keeps the last report so tests can read which command failed and with what exception.
        /// </summary>
        private sealed class Issues : IIssueHandler
        {
            public string Command;
            public Exception Exception;
            public void SendFeedbackToSupport(string commandName, Exception exp) { Command = commandName; Exception = exp; }
        }

        /// <summary>
        /// Its method name is what the test expects the command to report as the command name.
        /// </summary>
        private static void Fail() => throw new InvalidOperationException("boom");

        [Fact]
        public void RelayCommandRunsAndAsksItsPredicate()
        {
            var ran = 0;
            var allowed = false;
            // The predicate is read on every CanExecute call, so changing allowed between calls
            // changes the answer.
            ICommand command = new RelayCommand(() => ran++, () => allowed, new Issues());
            Assert.False(command.CanExecute(null));
            allowed = true;
            Assert.True(command.CanExecute(null));
            command.Execute(null);
            Assert.Equal(1, ran);
        }

        [Fact]
        public void ExceptionOfTheActionGoesToTheIssueHandler()
        {
            var issues = new Issues();
            // The constructor without a predicate is used; Execute does not throw here, because
            // the exception goes to the handler instead.
            new RelayCommand(Fail, issues).Execute(null);
            Assert.Equal(nameof(Fail), issues.Command);
            Assert.Equal("boom", issues.Exception.Message);
        }

        [Fact]
        public void TypedCommandPassesItsParameterAndChecksItsType()
        {
            string received = null;
            ICommand command = new RelayCommand<string>(s => received = s, s => s != "no", new Issues());
            command.Execute("yes");
            Assert.Equal("yes", received);
            Assert.False(command.CanExecute("no"));
            // null fits a string parameter, and the predicate gives true for it because null is
            // not "no".
            Assert.True(command.CanExecute(null));
            // An int is not a string, so the type check throws ArgumentException, and the test
            // expects it to reach the caller rather than the issue handler.
            Assert.Throws<ArgumentException>(() => command.Execute(42));
        }

        [Fact]
        public void NullIsRefusedForAValueType()
        {
            ICommand command = new RelayCommand<int>(_ => { }, new Issues());
            // null cannot be an int, so even CanExecute refuses it with ArgumentException.
            Assert.Throws<ArgumentException>(() => command.CanExecute(null));
        }

        [Fact]
        public void NotifyCanExecuteChangedRaisesTheEvent()
        {
            var raised = 0;
            var command = new RelayCommand<string>(_ => { }, new Issues());
            command.CanExecuteChanged += (_, _) => raised++;
            command.NotifyCanExecuteChanged();
            Assert.Equal(1, raised);
        }

        [Fact]
        public async Task AsyncCommandIsNotExecutableWhileRunning()
        {
            var gate = new TaskCompletionSource<bool>();
            // The gate keeps the command's task pending until the test releases it.
            var command = new AsyncRelayCommand<string>(s => gate.Task);
            var task = command.ExecuteAsync("x");
            Assert.True(command.IsRunning);
            Assert.False(command.CanExecute("x"));
            // The cast to object selects the Func<object> overload of Record.Exception, so the
            // test passes only if the second ExecuteAsync throws from the call itself and not
            // inside a returned task.
            Assert.IsType<InvalidOperationException>(Record.Exception(() => (object)command.ExecuteAsync("x")));
            // Completing the gate lets the first run finish, after which IsRunning must be false
            // again.
            gate.SetResult(true);
            await task;
            Assert.False(command.IsRunning);
        }
    }
}
