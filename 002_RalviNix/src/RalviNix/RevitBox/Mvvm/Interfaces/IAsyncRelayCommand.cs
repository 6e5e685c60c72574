using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace RalviNix.RevitBox.Mvvm.Interfaces
{
    /// <summary>
    /// A command whose sole purpose is to relay its functionality to other objects by invoking delegates, and whose
    /// execution can be asynchronous.
    /// </summary>
    public interface IAsyncRelayCommand : IRelayCommand, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the last scheduled <see cref="Task"/>, if available.
        /// </summary>
        Task? ExecutionTask { get; }

        /// <summary>
        /// Gets a value indicating whether the current operation can be canceled.
        /// </summary>
        bool CanBeCanceled { get; }

        /// <summary>
        /// Gets a value indicating whether cancellation has been requested for the current operation.
        /// </summary>
        bool IsCancellationRequested { get; }

        /// <summary>
        /// Gets a value indicating whether an execution is currently in progress.
        /// </summary>
        bool IsRunning { get; }

        /// <summary>
        /// Executes the command, returning the underlying <see cref="Task"/>.
        /// </summary>
        /// <param name="parameter">The input parameter.</param>
        /// <returns>The <see cref="Task"/> representing the asynchronous operation.</returns>
        /// <exception cref="InvalidOperationException">Thrown if the <see cref="IAsyncRelayCommand"/> has been
        /// configured to not allow concurrent executions and there is already an execution in progress.</exception>
        /// <remarks>This method should be used when a consumer needs to observe the execution status of a command.</remarks>
        Task ExecuteAsync(object? parameter);

        /// <summary>
        /// Cancels the current operation, if in progress and if cancellation is supported.
        /// This will trigger the cancellation of the <see cref="System.Threading.CancellationToken"/>
        /// instance being used, if configured through the underlying constructor.
        /// </summary>
        void Cancel();
    }
}
