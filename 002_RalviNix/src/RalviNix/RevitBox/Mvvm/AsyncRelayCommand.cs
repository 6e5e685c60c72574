/*
 * Wraps an async delegate as a WPF command. Every public constructor folds its delegate into one
 * (parameter, token) function. ExecuteAsync starts that function with a fresh cancellation source
 * and stores the task in ExecutionTask, and the setter's continuation raises IsRunning and
 * CanExecuteChanged once the task ends. Execute is the fire-and-forget entry point that WPF calls,
 * while callers that await use ExecuteAsync. The generic subclass converts the object parameter to
 * T with RelayCommand<T>'s check before it calls the typed delegates.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using RalviNix.RevitBox.Mvvm.Interfaces;

namespace RalviNix.RevitBox.Mvvm
{
    /// <summary>
    /// Relays Execute to an asynchronous function; while it runs, CanExecute is false unless
    /// concurrent executions are allowed.
    /// </summary>
    public class AsyncRelayCommand : IAsyncRelayCommand
    {
        private readonly Func<object, CancellationToken, Task> _execute;
        private readonly Func<object, bool> _canExecute;
        private readonly AsyncRelayCommandOptions _options;
        private CancellationTokenSource _cancellation;
        private Task _executionTask;

        /// <summary>
        /// The delegate takes no token, so CanBeCanceled is false and Cancel only raises a property
        /// change.
        /// </summary>
        public AsyncRelayCommand(Func<Task> execute, Func<bool> canExecute = null, AsyncRelayCommandOptions options = AsyncRelayCommandOptions.None)
            : this((_, _) => execute(), canExecute == null ? null : _ => canExecute(), options, false)
        {
        }

        /// <summary>
        /// The delegate receives the token of the current run, so Cancel can reach it.
        /// </summary>
        public AsyncRelayCommand(Func<CancellationToken, Task> execute, Func<bool> canExecute = null, AsyncRelayCommandOptions options = AsyncRelayCommandOptions.None)
            : this((_, token) => execute(token), canExecute == null ? null : _ => canExecute(), options, true)
        {
        }

        private protected AsyncRelayCommand(Func<object, CancellationToken, Task> execute, Func<object, bool> canExecute, AsyncRelayCommandOptions options, bool canBeCanceled)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
            _options = options;
            CanBeCanceled = canBeCanceled;
        }

        public event EventHandler CanExecuteChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        public Task ExecutionTask
        {
            get => _executionTask;
            private set
            {
                _executionTask = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsRunning));
                // The continuation runs on the thread pool once the task ends, whether it
                // succeeded, failed or was cancelled, so these notifications arrive off the
                // calling thread.
                value?.ContinueWith(_ => { OnPropertyChanged(nameof(IsRunning)); NotifyCanExecuteChanged(); }, TaskScheduler.Default);
            }
        }

        public bool CanBeCanceled { get; }

        /// <summary>
        /// Looks only at the newest run's source; after a new ExecuteAsync, an earlier run's
        /// cancellation is no longer reported.
        /// </summary>
        public bool IsCancellationRequested => _cancellation?.IsCancellationRequested == true;

        /// <summary>
        /// False before the first run and after the task completes in any state.
        /// </summary>
        public bool IsRunning => ExecutionTask is { IsCompleted: false };

        public void NotifyCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// A null delegate or one returning true both pass, and only an explicit false blocks.
        /// Without AllowConcurrentExecutions, a running task gives false whatever the delegate
        /// says.
        /// </summary>
        public bool CanExecute(object parameter)
            => (_options.HasFlag(AsyncRelayCommandOptions.AllowConcurrentExecutions) || !IsRunning) && _canExecute?.Invoke(parameter) != false;

        /// <summary>
        /// Without FlowExceptionsToTaskScheduler, the await rethrows a fault of the task from this
        /// async void method. With the flag set, the task is not awaited and a fault stays inside
        /// the task.
        /// </summary>
        public async void Execute(object parameter)
        {
            var task = ExecuteAsync(parameter);
            if (!_options.HasFlag(AsyncRelayCommandOptions.FlowExceptionsToTaskScheduler))
                await task;
        }

        public Task ExecuteAsync(object parameter)
        {
            // Checked again here because ExecuteAsync can be called directly, without CanExecute.
            if (IsRunning && !_options.HasFlag(AsyncRelayCommandOptions.AllowConcurrentExecutions))
                throw new InvalidOperationException("The command is already running.");

            // The previous source is replaced, so Cancel reaches only the newest run.
            _cancellation = new CancellationTokenSource();
            // If _execute throws before it returns a task, the exception leaves ExecuteAsync and
            // ExecutionTask keeps its previous value.
            ExecutionTask = _execute(parameter, _cancellation.Token);
            // Raised after the task is stored, so listeners that re-query CanExecute see the new
            // IsRunning.
            NotifyCanExecuteChanged();
            return ExecutionTask;
        }

        public void Cancel()
        {
            // Cancellation is requested only for delegates that take a token;
            // IsCancellationRequested is announced in both cases.
            if (CanBeCanceled)
                _cancellation?.Cancel();
            OnPropertyChanged(nameof(IsCancellationRequested));
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Typed asynchronous relay command; the object parameter is checked as RelayCommand{T} checks it.
    /// </summary>
    public class AsyncRelayCommand<T> : AsyncRelayCommand, IAsyncRelayCommand<T>
    {
        public AsyncRelayCommand(Func<T, Task> execute, Func<T, bool> canExecute = null, AsyncRelayCommandOptions options = AsyncRelayCommandOptions.None)
            : base((p, _) => execute(Parse(p)), canExecute == null ? null : p => canExecute(Parse(p)), options, false)
        {
        }

        public AsyncRelayCommand(Func<T, CancellationToken, Task> execute, Func<T, bool> canExecute = null, AsyncRelayCommandOptions options = AsyncRelayCommandOptions.None)
            : base((p, token) => execute(Parse(p), token), canExecute == null ? null : p => canExecute(Parse(p)), options, true)
        {
        }

        /// <summary>
        /// The cast makes the call bind to the base's object overload and not recurse into this
        /// one.
        /// </summary>
        public bool CanExecute(T parameter) => CanExecute((object)parameter);

        public void Execute(T parameter) => Execute((object)parameter);

        public Task ExecuteAsync(T parameter) => ExecuteAsync((object)parameter);

        private static T Parse(object parameter)
        {
            // TypeCheckFail always throws, so typed is returned only after a successful parse. A
            // null parameter for a value-type T throws ArgumentException.
            if (!RelayCommand<T>.TryParse(parameter, out var typed)) RelayCommand<T>.TypeCheckFail(parameter);
            return typed;
        }
    }
}
