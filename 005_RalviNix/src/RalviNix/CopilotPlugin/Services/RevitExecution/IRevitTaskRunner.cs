using System;
using System.Threading.Tasks;

using Autodesk.Revit.UI;

namespace RalviNix.CopilotPlugin.Services.RevitExecution;

/// <summary>
/// Revit API calls are valid only on Revit's main thread, so work from other threads goes through
/// these overloads. An async lambda with no result binds to the Func&lt;Task&gt; overload rather
/// than to Action, so the returned task also covers the awaited work. Use the
/// Func&lt;UIApplication, Task&lt;TResult&gt;&gt; form when the async work needs the application.
/// </summary>
internal interface IRevitTaskRunner
{
    /// <summary>
    /// Executes the specified action on the Revit main thread with the available <see
    /// cref="UIApplication"/> reference.
    /// </summary>
    /// <param name="action">
    /// The action to execute with the Revit application reference.
    /// </param>
    Task RunAsync(Action<UIApplication> action);

    /// <summary>
    /// Executes the specified action on the Revit main thread.
    /// </summary>
    /// <param name="action">
    /// The action to execute.
    /// </param>
    /// <returns>
    /// An awaitable task that completes when the action has finished executing on the Revit thread.
    /// </returns>
    Task RunAsync(Action action);

    /// <summary>
    /// Asynchronously executes a function on Revit's main thread with the UI application
    /// context.
    /// </summary>
    /// <typeparam name="T">
    /// The return type of the function.
    /// </typeparam>
    /// <param name="func">
    /// The function to execute, which receives the Revit UI application as a parameter.
    /// </param>
    Task<T> RunAsync<T>(Func<UIApplication, T> func);

    /// <summary>
    /// Executes an asynchronous function on the Revit main thread.
    /// </summary>
    /// <param name="function">
    /// The asynchronous function to execute.
    /// </param>
    Task RunAsync(Func<Task> function);

    /// <summary>
    /// Asynchronously executes a function within the Revit application context on the Revit main thread.
    /// </summary>
    /// <typeparam name="TResult">
    /// The return type of the function being executed.
    /// </typeparam>
    /// <param name="function">
    /// An asynchronous function that receives the Revit application instance and returns a task with a result.
    /// </param>
    Task<TResult> RunAsync<TResult>(Func<UIApplication, Task<TResult>> function);
}
