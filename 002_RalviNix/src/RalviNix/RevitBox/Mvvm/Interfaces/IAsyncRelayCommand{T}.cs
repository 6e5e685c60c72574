using System;
using System.Threading.Tasks;

namespace RalviNix.RevitBox.Mvvm.Interfaces
{
    /// <summary>
    /// A generic command whose sole purpose is to relay its functionality to other objects by invoking delegates.
    /// </summary>
    /// <typeparam name="T">The type of the parameter being passed as input.</typeparam>
    public interface IAsyncRelayCommand<in T> : IAsyncRelayCommand, IRelayCommand<T>
    {
        /// <summary>
        /// Executes the command, returning the underlying <see cref="Task"/>.
        /// </summary>
        /// <param name="parameter">The input parameter.</param>
        /// <exception cref="InvalidOperationException">Thrown if the <see cref="IAsyncRelayCommand"/> has been
        /// configured to not allow concurrent executions and there is already an execution in progress.</exception>
        /// <returns>The <see cref="Task"/> representing the asynchronous operation.</returns>
        Task ExecuteAsync(T? parameter);
    }
}
