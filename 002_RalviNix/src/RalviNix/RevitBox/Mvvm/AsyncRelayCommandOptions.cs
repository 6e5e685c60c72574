using System;

namespace RalviNix.RevitBox.Mvvm
{
    /// <summary>
    /// Options to customize the behavior of an async relay command.
    /// </summary>
    [Flags]
    public enum AsyncRelayCommandOptions
    {
        /// <summary>
        /// No option is specified.
        /// </summary>
        None = 0,

        /// <summary>
        /// The command allows multiple concurrent executions.
        /// </summary>
        AllowConcurrentExecutions = 1,

        /// <summary>
        /// Exceptions thrown by the command are flowed to the task scheduler.
        /// </summary>
        FlowExceptionsToTaskScheduler = 2
    }
}
