namespace RalviNix.RevitBox.Mvvm.Interfaces
{
    /// <summary>
    /// A generic command whose sole purpose is to relay its functionality to other objects by invoking delegates. The
    /// default return value for the CanExecute method is 'true'.
    /// </summary>
    /// <typeparam name="T">The type of the parameter being passed as input.</typeparam>
    public interface IRelayCommand<in T> : IRelayCommand
    {
        /// <summary>
        /// Runs a command with the specified parameter.
        /// </summary>
        /// <param name="parameter">The input parameter.</param>
        void Execute(T? parameter);

        /// <summary>
        /// Checks whether or not the specified parameter can be used to run the current command.
        /// </summary>
        /// <param name="parameter">The input parameter.</param>
        /// <returns>Whether or not <see paramref="parameter"/> is valid and the command can proceed with its execution.</returns>
        bool CanExecute(T? parameter);
    }

}
