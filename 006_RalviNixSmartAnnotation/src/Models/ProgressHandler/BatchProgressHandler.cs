/*
 * Tracks the progress of one job, identified by a Guid, and reports it only through events, never
 * by touching UI controls. Step counts are turned into a whole-number percentage and raised
 * through OnProgressChanged, and title changes go out through OnActionChanged with the same job
 * id. Setting TotalStepCount resets the counter, so it belongs before any IncrementProgress calls.
 * While TotalStepCount is zero or negative, no progress event fires at all.
 */
using System;
using System.Threading;
using RalviNix.SmartAnnotation.Views;

namespace RalviNix.SmartAnnotation.Models.ProgressHandler
{
    public class BatchProgressHandler : IActionProgressHandler
    {
        private bool _isIndeterminate;
        private string _actionTitle;
        private int _totalStepCount;
        private int _progress;
        private Guid _jobId;

        public BatchProgressHandler(Guid jobId)
        {
            _jobId = jobId;
            _progress = 0;
            CancellationToken = new CancellationTokenSource();
        }

        public delegate void ProgressChanged(Guid jobId, int progress, bool isIndeterminate);
        public event ProgressChanged OnProgressChanged;

        public delegate void ActionChanged(Guid jobId, string action);
        public event ActionChanged OnActionChanged;

        public bool IsIndeterminate
        {
            get => _isIndeterminate;
            set
            {
                _isIndeterminate = value;
                NotifyProgressChanged();
            }
        }

        public string ActionTitle
        {
            get => _actionTitle;
            set
            {
                _actionTitle = value;
                OnActionChanged?.Invoke(_jobId, _actionTitle);
            }
        }

        public CancellationTokenSource CancellationToken { get; }

        public int TotalStepCount
        {
            get => _totalStepCount;
            set
            {
                _totalStepCount = value;
                // Restarting at zero makes a new total begin at 0%, so any steps counted before
                // this setter ran are lost.
                _progress = 0;
                NotifyProgressChanged();
            }
        }

        public bool IsDisposed { get; }

        private void NotifyProgressChanged()
        {
            // This avoids dividing by zero. With no total set, increments and IsIndeterminate
            // changes are stored but not reported.
            if (!(TotalStepCount > 0)) return;
            // For example, 3 of 8 steps gives 37.5, which the int cast truncates to 37. A count
            // above the total gives more than 100 because nothing clamps it.
            var progress = ((double)_progress / (double)TotalStepCount) * 100;
            OnProgressChanged?.Invoke(_jobId, (int)progress, _isIndeterminate);
        }

        public void IncrementProgress(int value = 1)
        {
            _progress += value;
            NotifyProgressChanged();
        }

        public void SetProgressValue(int value)
        {
            // The value is a step count in the same unit as IncrementProgress, not a percentage.
            _progress = value;
            NotifyProgressChanged();
        }

        public void Dispose()
        {
        }
    }
}
