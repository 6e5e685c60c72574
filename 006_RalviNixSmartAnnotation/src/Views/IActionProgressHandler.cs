using System.Threading;

namespace RalviNix.SmartAnnotation.Views
{
	/// <summary>
	/// Represents the interface of a class that will be used to inform user and handle action progress
	/// </summary>
	public interface IActionProgressHandler
	{
		/// <summary>
		/// Whether the progress is shown as indeterminate
		/// </summary>
		bool IsIndeterminate { get; set; }

		/// <summary>
		/// Detailed title of the action
		/// </summary>
		string ActionTitle { get; set; }

		/// <summary>
		/// Used to check if cancellation has been requested
		/// </summary>
		CancellationTokenSource CancellationToken { get; }

		/// <summary>
		/// Setting or getting total step count
		/// </summary>
		int TotalStepCount { get; set; }

		/// <summary>
		/// Object to check if UI is disposed or not
		/// </summary>
		bool IsDisposed { get; }

		/// <summary>
		/// Increment current task progress
		/// </summary>
		/// <param name="value">Optional value to change increment (default:1)</param>
		void IncrementProgress(int value = 1);

		/// <summary>
		/// Set Progress value
		/// </summary>
		/// <param name="value">Value</param>
		void SetProgressValue(int value);

		/// <summary>
		/// Dispose object of progress handler
		/// </summary>
		void Dispose();
	}
}
