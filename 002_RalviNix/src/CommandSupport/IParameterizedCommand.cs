using System.Windows.Input;

namespace CommandSupport
{
    /// <summary>
    /// A command taking a typed parameter.
    /// </summary>
    /// <typeparam name="T">The type of the parameter.</typeparam>
    internal interface IParameterizedCommand<in T> : ICommand
    {
        /// <summary>
        /// Runs the command with the given argument.
        /// </summary>
        void Execute(T argument);

        /// <summary>
        /// Checks whether the command can run with the given parameter.
        /// </summary>
        bool CanExecute(T parameter);
    }
}
