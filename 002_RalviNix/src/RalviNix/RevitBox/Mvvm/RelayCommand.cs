/*
 * Synchronous WPF commands. The untyped RelayCommand ignores its parameter, and the typed one
 * overrides CanExecute and Execute taking a T. Both run their action through Run, which hands any
 * exception to the issue handler when one was given. TryParse and TypeCheckFail form the parameter
 * check that AsyncRelayCommand<T> also uses.
 */
using System;
using RalviNix.RevitBox.Mvvm.Interfaces;

namespace RalviNix.RevitBox.Mvvm
{
    /// <summary>
    /// Relays Execute to an action; an exception from the action goes to the issue handler.
    /// </summary>
    public class RelayCommand : IRelayCommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;
        private readonly IIssueHandler _issueHandler;

        public RelayCommand(Action execute, IIssueHandler issueHandler = null) : this(execute, null, issueHandler)
        {
        }

        public RelayCommand(Action execute, Func<bool> canExecute, IIssueHandler issueHandler = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
            _issueHandler = issueHandler;
        }

        public event EventHandler CanExecuteChanged;

        public void NotifyCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// A null delegate means the command can always execute, and the parameter is ignored.
        /// </summary>
        public bool CanExecute(object parameter) => _canExecute?.Invoke() != false;

        /// <summary>
        /// The name of the method behind _execute is reported as the command name.
        /// </summary>
        public void Execute(object parameter) => RelayCommand<object>.Run(_execute, _execute.Method.Name, _issueHandler);
    }

    /// <summary>
    /// Typed relay command; WPF's object parameter is checked against <typeparamref name="T"/>.
    /// </summary>
    public class RelayCommand<T> : AbstractCommand<T>, IRelayCommand<T>
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;
        private readonly IIssueHandler _issueHandler;

        public RelayCommand(Action<T> execute, IIssueHandler issueHandler = null) : this(execute, null, issueHandler)
        {
        }

        public RelayCommand(Action<T> execute, Func<T, bool> canExecute, IIssueHandler issueHandler)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
            _issueHandler = issueHandler;
        }

        public override bool CanExecute(T parameter) => _canExecute?.Invoke(parameter) != false;

        /// <summary>
        /// The name comes from _execute, the caller's delegate, not from the wrapping lambda passed
        /// to Run.
        /// </summary>
        public override void Execute(T argument) => Run(() => _execute(argument), _execute.Method.Name, _issueHandler);

        /// <summary>
        /// A null parameter passes for a type that accepts null; any other value must be a <typeparamref name="T"/>.
        /// </summary>
        public static bool TryParse(object parameter, out T result)
        {
            // The pattern also accepts derived types and boxed values of T; null never matches.
            if (parameter is T value)
            {
                result = value;
                return true;
            }

            result = default;
            // Null passes only when T accepts null: for string, TryParse(null) returns true with
            // result null, and for int it returns false with result 0.
            return parameter == null && default(T) == null;
        }

        public static void TypeCheckFail(object parameter)
        {
            throw new ArgumentException($"Parameter \"{parameter}\" is not of type {typeof(T)}.", nameof(parameter));
        }

        /// <summary>
        /// Without an issue handler the filter is false and the exception reaches the caller
        /// unchanged. With one, the exception is handed over and swallowed, and the command returns
        /// normally.
        /// </summary>
        internal static void Run(Action action, string commandName, IIssueHandler issueHandler)
        {
            try
            {
                action();
            }
            catch (Exception ex) when (issueHandler != null)
            {
                issueHandler.SendFeedbackToSupport(commandName, ex);
            }
        }
    }
}
