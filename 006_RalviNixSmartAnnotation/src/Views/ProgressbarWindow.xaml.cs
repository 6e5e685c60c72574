/*
 * A progress window for long operations that run on the UI thread. Each visible update calls
 * Windows Forms DoEvents so pending messages, including repaints and Cancel clicks, are handled
 * mid-operation. Pressing Cancel, or closing the window before CloseWindow marks the work
 * finished, cancels CancellationToken and raises OnCancelButtonClick. The work checks that token
 * and reports progress either as step counts against TotalStepCount or as direct percentages.
 */
using static RalviNix.SmartAnnotation.OtherImportantFunctionalities.Extensions;
using System;
using System.ComponentModel;
using System.Windows;
using Autodesk.Revit.UI;
using System.Threading;
using System.Windows.Interop;

namespace RalviNix.SmartAnnotation.Views
{
    public partial class ProgressbarWindow : IActionProgressHandler
    {
        /// <summary>
        /// Steps reported so far, capped at TotalStepCount once a total is set.
        /// </summary>
        private int _countStep;

        public delegate void CancelButtonClick();

        public event CancelButtonClick OnCancelButtonClick;

        public bool IsIndeterminate
        {
            get => ProgressBar.IsIndeterminate;
            set
            {
                ProgressBar.IsIndeterminate = value;
                System.Windows.Forms.Application.DoEvents();
            }
        }

        public string ActionTitle
        {
            get => ActionTitleLabel.Text;
            set
            {
                ActionTitleLabel.Text = value;
                System.Windows.Forms.Application.DoEvents();
            }
        }

        public CancellationTokenSource CancellationToken { get; }

        public int TotalStepCount { get; set; }

        public bool IsDisposed { get; private set; }

        public ProgressbarWindow(UIApplication app, bool isIndeterminate = false) : this(isIndeterminate)
        {
            // If the handle has no HwndSource or its root is not a WPF Window, the window keeps no
            // owner.
            var window = HwndSource.FromHwnd(app.MainWindowHandle)?.RootVisual as Window; 
            if (window != null)
            {
                Owner = window;
            }
        }

        private bool _processFinished = false;

        public ProgressbarWindow(bool isIndeterminate = false)
        {
            InitializeComponent();
            CancellationToken = new CancellationTokenSource();
            IsIndeterminate = isIndeterminate;

            // An indeterminate window is not shown here, so the caller must show it.
            if(!isIndeterminate) Show();
        }

        public void UpdateActionTitle(string actionTitle)
        {
            ActionTitle = actionTitle;
            System.Windows.Forms.Application.DoEvents();
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Passing true lets the first exception thrown by a registered cancellation callback
            // propagate immediately.
            CancellationToken.Cancel(true);
            OnCancelButtonClick?.Invoke();
        }

        public void CloseWindow()
        {
            // The flag must be set before Close so the closing handler treats this as completion,
            // not cancellation.
            _processFinished = true;
            Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (_processFinished) return;
            CancellationToken.Cancel(true);
            OnCancelButtonClick?.Invoke();
        }

        public void IncrementProgress(int value = 1)
        {
            _countStep += value;
            // With no total set, steps still accumulate but the bar is not moved, which also
            // avoids dividing by zero.
            if (TotalStepCount == 0) return;
            if (_countStep > TotalStepCount) _countStep = TotalStepCount;
            // For example, 3 of 7 steps gives 42.857, rounded to 43, and the clamp above keeps the
            // value at or below 100.
            var result = (double)_countStep / (double)TotalStepCount * 100f;
            var value1 = (int)(Math.Round(result));
            ProgressBar.Value = value1;
            System.Windows.Forms.Application.DoEvents();
        }

        public void SetProgressValue(int progressValue)
        {
            ProgressBar.Value = progressValue;
            System.Windows.Forms.Application.DoEvents();
        }

        public void Dispose()
        {
            IsDisposed = true;
            Close();
        }
    }
}
