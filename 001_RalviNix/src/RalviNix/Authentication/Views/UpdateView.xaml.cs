/*
 * A WPF window that asks an update service for a newer plugin version when it loads. If one
 * exists, it shows that version's number and change log with an update button; otherwise it shows
 * a fixed logo and a status message. Clicking the button asks where to save the installer, then
 * downloads it asynchronously with WebClient while a progress window shows kilobytes and
 * percentage, and its cancel button can stop the download. The newVersion field joins the two
 * paths: the version check sets it and the click handler reads it.
 */
using System;
using System.Net;
using System.Windows;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using App.Resources2;
using RalviNix.Authentication.Model;
using RalviNix.Authentication.Services;

namespace RalviNix.Authentication.Views
{
    /// <summary>
    /// Interaction logic for UpdateView.xaml
    /// </summary>
    public partial class UpdateView : Window
    {

        private readonly BitmapImage pluginLogo;
        private readonly string pluginName;
        private readonly string currentVersion;
        private readonly string userId;
        private readonly IUpdateService updateService;

        /// <summary>
        /// Stays null until the check finishes, and also stays null when there is no update; the
        /// click handler does nothing while it is null.
        /// </summary>
        private VersionInfo newVersion;

        internal UpdateView()
        {
            InitializeComponent();
            updateService = new UpdateService();
        }

        /// <summary>
        /// Chains to the internal constructor so the XAML controls and update service exist before
        /// the plugin details are stored.
        /// </summary>
        public UpdateView(BitmapImage pluginLogo, string pluginName, string currentVersion, string userId) : this()
        {
            this.pluginLogo = pluginLogo;
            this.pluginName = pluginName;
            this.currentVersion = currentVersion;
            this.userId = userId;
        }

        /// <summary>
        /// Declared async void because it runs from the Loaded event; the loading animation stays
        /// visible and the update button hidden until the service call returns.
        /// </summary>
        private async void InitializeVersionInfo()
        {
            updateButton.Visibility = Visibility.Hidden;
            loadingGif.Visibility = Visibility.Visible;
            logoImage.Visibility = Visibility.Hidden;

            newVersion = await updateService.GetNewVersion(pluginName, userId, currentVersion);

            if (newVersion != null) UpdateLayout();
            else NoUpdateLayout();
        }

        private void UpdateLayout()
        {
            logoImage.Source = pluginLogo;
            logoImage.Visibility = Visibility.Visible;
            statusText.Visibility = Visibility.Hidden;
            loadingGif.Visibility = Visibility.Hidden;
            updateButton.Visibility = Visibility.Visible;

            versionText.Text = StringResources.GetString76() + newVersion.Version;

            // The change log gets a resource prefix only when its lowercased text lacks another
            // resource string; the result is written back into newVersion.
            if (!newVersion.ChangeLog.ToLower().Contains(StringResources.GetString77())) {
                newVersion.ChangeLog = StringResources.GetString78() + newVersion.ChangeLog;
            }

            changeLogText.Text = newVersion.ChangeLog;
        }

        private void NoUpdateLayout()
        {
            var logo = new Uri(StringResources.GetString79(), UriKind.Absolute);
            logoImage.Source = new BitmapImage(logo);
            logoImage.Visibility = Visibility.Visible;
            loadingGif.Visibility = Visibility.Hidden;
            statusText.Text = StringResources.GetString80();
        }

        private void AutoUpdateBtn_Click(object sender, RoutedEventArgs e)
        {
            if (newVersion == null) return;

            var savedPath = SaveFileDialog(newVersion.Version);

            // A null path means the user dismissed the dialog, so no download starts.
            if (savedPath == null) return;

            var client = new WebClient();

            var progressbarWindow = new ProgressbarWindow(false) {
                Title = StringResources.GetString81() + newVersion.Version + StringResources.GetString82()
            };

            // CancelAsync makes WebClient raise DownloadFileCompleted with Cancelled set, which
            // closes the progress window without any message.
            ProgressbarWindow.CancelButtonClick clickHandler = () => client.CancelAsync();

            progressbarWindow.OnCancelButtonClick += clickHandler;

            client.DownloadProgressChanged += (o, args) => {
                // Progress events are marshalled onto the progress window's UI thread through its
                // Dispatcher.
                progressbarWindow.Dispatcher?.Invoke(() => {
                    // Byte counts use integer division by 1024, so 1,536,000 bytes received
                    // appears as 1500.
                    var actionTitle = string.Format(StringResources.GetString142(), args.BytesReceived / 1024, args.TotalBytesToReceive / 1024);
                    progressbarWindow.UpdateActionTitle(actionTitle);
                    progressbarWindow.SetProgressValue(args.ProgressPercentage);
                });
            };

            // The progress window closes on every outcome; this window closes only after a
            // successful download.
            client.DownloadFileCompleted += (o, args) => {
                progressbarWindow.Close();

                if (args.Cancelled) return;

                if (args.Error != null) {
                    MessageBox.Show(args.Error.Message, StringResources.GetString139(), MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                MessageBox.Show(StringResources.GetString140(), StringResources.GetString141(), MessageBoxButton.OK, MessageBoxImage.Information);
                Close();
            };

            client.DownloadFileAsync(new Uri(newVersion.InstallerUrl), savedPath);
        }

        private string SaveFileDialog(string version)
        {
            var saveFileDialog = new SaveFileDialog {
                Filter = StringResources.GetString83(),
                FileName = StringResources.GetString84() + version + StringResources.GetString85()
            };

            // ShowDialog returns a nullable bool, so only an explicit true yields a path.
            return saveFileDialog.ShowDialog() == true ? saveFileDialog.FileName : null;
        }

        /// <summary>
        /// The version lookup starts only after the window has loaded, when its named controls
        /// exist.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            InitializeVersionInfo();
        }
    }
}
