using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Http;
using Autodesk.Revit.Attributes;
using RalviNix.SmartAnnotation.Helpers;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities.Utility;
using RalviNix.SmartAnnotation.Properties;
using RalviNix.SmartAnnotation.RevitJsonModels.ResponseModels;
using RalviNix.SmartAnnotation.Views;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace RalviNix.SmartAnnotation.Managers
{
    /// <summary>
    /// Checks the update server once at construction. It can also prompt for, download and announce
    /// a new installer.
    /// </summary>
    public class UpdateManager
    {
        private ProgressbarWindow _progressbarWindow;
        private readonly UpdateResult _updateResult;
        private WebClient _webClient;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="checkUpdateInterval">true to check update interval, false otherwise</param>
        public UpdateManager(bool checkUpdateInterval = false)
        {
            // With checkUpdateInterval true, this throws OperationCanceledException when the
            // interval has not passed. Construction then fails and callers must catch it. The
            // server call also blocks here.
            _updateResult = CheckForUpdate(checkUpdateInterval);
            IsNewUpdateAvailable = IsNewUpdateAvaibleCheck(_updateResult);
        }

        /// <summary>
        /// finalizer
        /// </summary>
        ~UpdateManager()
        {
            if (_webClient == null) return;
            _webClient.DownloadProgressChanged -= FwDownloadProgressChanged;
            _webClient.DownloadFileCompleted -= FwDownloadFileCompleted;
            _webClient.Dispose();
        }

        /// <summary>
        /// Call apis to check update
        /// </summary>
        /// <returns>UpdateResult</returns>
        private UpdateResult CheckForUpdate(bool checkUpdateInterval)
        {
            if (checkUpdateInterval) CheckUpdateInterval();
            return GetLatestUpdateFromServer();
        }

        private void CheckUpdateInterval()
        {
            // The interval is in minutes, because it is compared with TotalMinutes.
            var updateCheckInterval = Configuration.GetConfig<int>(Configuration.ConfigKey.UpdateInterval);

            var lastChange = DateTime.MinValue;
            // A missing or unparseable timestamp counts as never checked, so the check always
            // runs.
            if (!DateTime.TryParse(Settings.Default.LastUpdateCheck, out lastChange))
                lastChange = DateTime.MinValue;

            var change = (DateTime.Now - lastChange).TotalMinutes;
            if (change < updateCheckInterval)
                throw new OperationCanceledException();

            // The timestamp is saved before the server call, so a failed request still restarts
            // the interval.
            Settings.Default.LastUpdateCheck = DateTime.Now.ToString();
            Settings.Default.Save();
        }

        /// <summary>
        /// Api calling method
        /// </summary>
        private UpdateResult GetLatestUpdateFromServer()
        {
            var apiUrl = Configuration.GetConfig(Configuration.ConfigKey.ApiUrl);
            var currentVersion = RevitVersion.GetPluginVersion().ToString();
            using (var client = new HttpClient())
            {
                // .Result blocks until the response arrives. Network failures surface as an
                // AggregateException rather than a false result.
                var response = client.GetAsync(apiUrl + UpdateController.NextUpdate + currentVersion).Result;
                // A non-success status makes IsNewUpdateAvailable false.
                if (!response.IsSuccessStatusCode) return new UpdateResult { success = false };

                var resultJson = response.Content.ReadAsStringAsync().Result;
                var updateResult = JsonConvert.DeserializeObject<UpdateResult>(resultJson);
                return updateResult;
            }
        }

        /// <summary>
        /// Check api response suggest that the update is available or not.
        /// </summary>
        /// <param name="updateInfo">updateInfo</param>
        /// <returns>true if new version is available and not equal to old one. And if no update available,
        /// the nextVersion return from API will equal to current version. false otherwise</returns>
        private bool IsNewUpdateAvaibleCheck(UpdateResult updateInfo)
        {
            if (!updateInfo.success || string.IsNullOrEmpty(updateInfo.update_info?.next_version) ||
                updateInfo.update_info.next_version == UpdateController.NoUpdateAvailable)
                return false;

            if (Version.TryParse(updateInfo.update_info.next_version, out Version serverVersion))
            {
                // Only a strictly newer version counts. Unset components compare as -1, so server
                // "2.1.0" beats plugin "2.1". Version.Parse throws if the plugin version cannot be
                // parsed.
                return serverVersion > Version.Parse(RevitVersion.GetPluginVersion());
            }
            return false;
        }

        /// <summary>
        /// Do the downloading and registry update
        /// </summary>
        internal void DownloadUpdate()
        {
            // download changelog file first 
            DownloadChangeLogFile();
            // download the installer file
            StartDownloadUpdate();
        }

        /// <summary>
        /// Download new version
        /// </summary>
        private void StartDownloadUpdate()
        {
            // The save dialog runs before any download starts. Cancelling it throws
            // OperationCanceledException.
            string setupFile = GetDestinationFile(_updateResult.update_info);
            var url = _updateResult.update_info.installer;

            _webClient = new WebClient();
            _webClient.DownloadProgressChanged += FwDownloadProgressChanged;
            _webClient.DownloadFileCompleted += FwDownloadFileCompleted;
            // This returns at once. The result is handled in FwDownloadFileCompleted.
            _webClient.DownloadFileAsync(new Uri(url), setupFile);

            // The window is created after the download starts. Progress events that arrive before
            // it exists are skipped by the null checks.
            _progressbarWindow = new ProgressbarWindow(false) { Title = string.Format(Resources.UpdateDownloadHeader, _updateResult.update_info.next_version) };
            _progressbarWindow.OnCancelButtonClick += ProgressbarWindow_OnCancelButtonClick;
        }

        private void ProgressbarWindow_OnCancelButtonClick()
        {
            // Cancelling makes the completion handler see e.Cancelled.
            _webClient.CancelAsync();
        }

        public Exception Exception { get; set; }

        /// <summary>
        /// File download finished, check for success, possibly clean up
        /// Show message so that user will know that process is finished
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArg</param>
        private void FwDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                Exception = new OperationCanceledException();
            }

            // Error is checked after Cancelled, so when both are set Exception holds the error.
            if (e.Error != null)
            {
                Exception = e.Error;
            }

            _progressbarWindow?.Close();
            // The success dialog only appears without an exception. Failures are left in Exception
            // for the caller, and Exception is never cleared.
            if (Exception != null) return;
            Autodesk.Revit.UI.TaskDialog.Show(Resources.UpdateHeader, Resources.UpdateSuccessPrompt, Autodesk.Revit.UI.TaskDialogCommonButtons.Ok);
        }

        /// <summary>
        /// File download progress, use it to move progress bar around
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArg</param>
        private void FwDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // Byte counts are shown in whole KiB by integer division. For example, 1536 bytes
            // shows as 1, and an unknown total of -1 shows as 0.
            _progressbarWindow?.Dispatcher?.Invoke(() =>
            {
                //update action title
                var str = string.Format(Resources.UpdateDownloadStatus, e.BytesReceived / 1024, e.TotalBytesToReceive / 1024);
                _progressbarWindow.UpdateActionTitle(str);
                _progressbarWindow.SetProgressValue(e.ProgressPercentage);

            });
        }

        /// <summary>
        /// Creates save dialog to specify location to place installer
        /// </summary>
        /// <param name="updateInfo">UpdateInfo</param>
        /// <returns>user-specified save location for update</returns>
        private string GetDestinationFile(UpdateInfo updateInfo)
        {
            var sfd = new SaveFileDialog
            {
                Filter = Constants.FilterFiles,
                FileName = Constants.SetupFileName + updateInfo.next_version + Constants.SetupFileType
            };

            var result = sfd.ShowDialog();

            // ShowDialog returns bool?, so both false and null count as cancel.
            if (result != true)
            {
                throw new OperationCanceledException();
            }

            return sfd.FileName;
        }

        private void DownloadChangeLogFile()
        {
            string changeLog = DownloadAndGetChangeLogAsync(_updateResult.update_info);
            ShowUpdatePrompt(changeLog);
        }

        private void ShowUpdatePrompt(string changeLog)
        {
            var str = string.Format(Resources.UpdateInfoPrompt, _updateResult.update_info.next_version, changeLog);
            var res = Autodesk.Revit.UI.TaskDialog.Show(Resources.UpdateHeader, str, Autodesk.Revit.UI.TaskDialogCommonButtons.Yes | Autodesk.Revit.UI.TaskDialogCommonButtons.No);
            // Any answer other than Yes stops DownloadUpdate before the installer download begins.
            if (res != Autodesk.Revit.UI.TaskDialogResult.Yes)
            {
                throw new OperationCanceledException();
            }
        }

        /// <summary>
        /// Downloads and reads change log as string
        /// </summary>
        /// <param name="updateInfo">UpdateInfo</param>
        /// <returns>string</returns>
        private string DownloadAndGetChangeLogAsync(UpdateInfo updateInfo)
        {
            using (var client = new WebClient())
            {
                // The file name includes the version, so a repeated check for the same version
                // overwrites the earlier file.
                var saveLocation = Path.Combine(Constants.TempFolderPath, Constants.ChangeLogFileDownloadName + updateInfo.next_version + Constants.ChangeLogFileType);
                // This download is synchronous and blocks until the file is saved.
                client.DownloadFile(new Uri(updateInfo.changelog), saveLocation);
                return File.ReadAllText(saveLocation);
            }
        }

        public bool IsNewUpdateAvailable { get; internal set; }
    }
}
