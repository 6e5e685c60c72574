/*
 * A window with a title label, a progress bar and a cancel button. Callers set the text and the
 * value, and a cancel click is passed on through OnCancelButtonClick.
 */
using System.Windows;

namespace RalviNix.Authentication.Views
{
    /// <summary>
    /// Progress of a download; shown at once unless indeterminate.
    /// </summary>
    public partial class ProgressbarWindow : Window
    {
        public delegate void CancelButtonClick();

        public event CancelButtonClick OnCancelButtonClick;

        public ProgressbarWindow(bool isIndeterminate)
        {
            InitializeComponent();
            ProgressBar.IsIndeterminate = isIndeterminate;
            // An indeterminate window is only built here; the caller has to show it.
            if (!isIndeterminate) Show();
        }

        public void UpdateActionTitle(string actionTitle) => ActionTitleLabel.Text = actionTitle;

        public void SetProgressValue(int progressValue) => ProgressBar.Value = progressValue;

        /// <summary>
        /// Does nothing when no one has subscribed; the window does not close itself.
        /// </summary>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e) => OnCancelButtonClick?.Invoke();
    }
}
