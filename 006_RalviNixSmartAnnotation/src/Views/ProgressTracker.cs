/*
 * Implements Revit's IActionProgressHandler by counting steps and raising OnProgressChangedEvent
 * with a whole-number percentage and the ActionTitle. Each instance creates its own
 * CancellationTokenSource. Dispose only marks IsDisposed.
 */
using Autodesk.Revit.DB;
using System.Threading;

namespace RalviNix.SmartAnnotation.Views
{
    public class ProgressTracker : IActionProgressHandler
    {
        public delegate void ProgressChange(int progress,string actionTitle);
        public event ProgressChange OnProgressChangedEvent;
        public bool IsIndeterminate { get; set; } = false;
        public string ActionTitle { get; set; }

        /// <summary>
        /// The source itself is exposed rather than a token, so holders can call Cancel on it.
        /// </summary>
        public CancellationTokenSource CancellationToken => _cancellationTokenSource;

        public int TotalStepCount { get; set; } = 0;
        public bool IsDisposed { get; private set; }
        private int _stepCount;
        private readonly CancellationTokenSource _cancellationTokenSource;

        public ProgressTracker()
        {
            _stepCount = 0;
            this._cancellationTokenSource = new CancellationTokenSource();
        }

        /// <summary>
        /// With TotalStepCount 0 the count still grows but no event fires. With 4 total steps,
        /// three calls report 75, and any further calls are clamped to 100.
        /// </summary>
        public void IncrementProgress(int value = 1)
        {
            _stepCount += value;

            if (TotalStepCount == 0)
                return;

            if (_stepCount > TotalStepCount)
                _stepCount = TotalStepCount;

            // The int cast truncates, so 1 of 3 steps reports 33.
            var progress = ((double)_stepCount / (double)TotalStepCount) * 100;
            OnProgressChangedEvent?.Invoke((int)progress, ActionTitle);
        }
        /// <summary>
        /// The value is forwarded as given, without changing the step count or clamping it.
        /// </summary>
        public void SetProgressValue(int value)
        {
            OnProgressChangedEvent?.Invoke(value, ActionTitle);
        }

        public void Dispose()
        {
            IsDisposed = true;
        }

    }
}
