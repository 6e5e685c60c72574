/*
 * Drives a WPF ProgressBar and TextBlock from work that may run on another thread. Every write to
 * the controls goes through the UI dispatcher with a synchronous Invoke, so the caller blocks
 * until the UI thread has applied it. Step counts accumulate in _countStep and are converted to a
 * rounded percentage, which becomes the bar's value.
 */
using RalviNix.SmartAnnotation.Views;
using System;
using System.Threading;
using System.Windows.Controls;
using threading = System.Windows.Threading;

namespace RalviNix.SmartAnnotation.Models.ProgressHandler
{
    /// <summary>
    /// Progress handler that shows progress in a progress bar and the current action in a text block
    /// </summary>
    internal class ProgressBarActionHandler : IActionProgressHandler
    {
        private readonly threading::Dispatcher _dispatcher;
        private readonly ProgressBar _progressBar;
        private readonly TextBlock _actionTextBlock;
        private int _countStep;

        public bool IsIndeterminate
        {
            // Getters read the controls directly without the dispatcher, and WPF throws if that
            // happens off the UI thread.
            get => _progressBar.IsIndeterminate;
            set
            {
                _dispatcher.Invoke(() => { _progressBar.IsIndeterminate = value; });
            }
        }

        public string ActionTitle
        {
            get => _actionTextBlock.Text;
            set
            {
                _dispatcher.Invoke(() => _actionTextBlock.Text = value);
            }
        }

        public CancellationTokenSource CancellationToken { get; }

        public int TotalStepCount { get; set; }
        public bool IsDisposed => false;

        public void Dispose()
        {
        }
        
        public void IncrementProgress(int value = 1)
        {
            _countStep += value;
            // With no total, steps are still counted but the bar is left unchanged.
            if (TotalStepCount == 0) return;
            // The count itself is capped, so the bar stops at 100%. With a total of 4, a count of
            // 5 is stored as 4.
            if (_countStep > TotalStepCount)
                _countStep = TotalStepCount;
            // For example, 1 of 3 gives 33.33, which rounds to 33, and 2 of 3 gives 66.67, which
            // rounds to 67.
            var percent = (double)_countStep / TotalStepCount * 100;
            SetProgressValue((int)Math.Round(percent));
        }
        
        public void SetProgressValue(int value)
        {
            // The value is written straight to the bar, so callers pass a percentage in the bar's
            // range, not a step count.
            _dispatcher.Invoke(() => _progressBar.Value = value);
        }

        public ProgressBarActionHandler(threading::Dispatcher uiDispatcher, ProgressBar progressBar, TextBlock actionTextBlock)
        {
            CancellationToken = new CancellationTokenSource();
            _dispatcher = uiDispatcher;
            _progressBar = progressBar;
            _actionTextBlock = actionTextBlock;
        }
    }
}
