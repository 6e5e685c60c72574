/*
 * A do-nothing IActionProgressHandler. Every setter discards its value and every getter returns a
 * fixed default, so work that needs a handler can run without reporting anything.
 */
using RalviNix.SmartAnnotation.Views;
using System.Threading;

namespace RalviNix.SmartAnnotation.Models.ProgressHandler
{
    internal class DummyProgressHandler : IActionProgressHandler
    {
        public bool IsIndeterminate { get => false; set { } }
        public string ActionTitle { get => string.Empty; set { } }
        /// <summary>
        /// Each read creates a new, separate source, so cancelling one obtained here does not
        /// affect the next read.
        /// </summary>
        public CancellationTokenSource CancellationToken => new CancellationTokenSource();
        public int TotalStepCount { get => 0; set { } }
        public bool IsDisposed => false;

        public void Dispose()
        {
        }

        public void IncrementProgress(int value = 1) { }
        
        public void SetProgressValue(int value) { }
    }
}
