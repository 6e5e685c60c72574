/*
 * Reports command failures to support: the exception is logged, the user is asked whether to send
 * a report, and on consent an HTML-style body is built and posted as a multipart form to a
 * configured API on a background task. When the post fails, the continuation returns to the UI
 * thread through the window's dispatcher to close the progress window and show the support address
 * from the assembly's config file. Separately, the last exception can be written to a fixed file
 * in the temp folder.
 */
using Autodesk.Revit.ApplicationServices;
using RalviNix.SmartAnnotation.Helpers;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities.Utility;
using RalviNix.SmartAnnotation.Views;
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace RalviNix.SmartAnnotation.OtherImportantFunctionalities
{
    public class Logger
    {
        public static void SendFeedbackToSupport(Application application,
            string commandName, string requestId, Exception exp,
            params string[] attachments)
        {
            // The exception is logged before the user answers, so it is recorded even if they
            // cancel.
            BuildErrorMessage(commandName, requestId, exp);
            var details = MessageBox.Show("Would you like to send auto generated email detailing this ?", "Send Email",
                MessageBoxButton.OKCancel);
            if (details == MessageBoxResult.OK)
            {
                try
                {
                    var emailBody = GetEmailBody(application, commandName, requestId, exp);
                    var progress = new ProgressbarWindow(false) { IsIndeterminate = true, ActionTitle = "Sending feedback..." };
                    // The blocking post runs on a worker thread so the Revit UI stays responsive;
                    // the continuation also runs off the UI thread, which is why it goes through
                    // Invoke to touch the window.
                    Task.Factory.StartNew(() => WriteLogsToApi(requestId, application.LoginUserId, emailBody))
                        .ContinueWith((task) => progress.Dispatcher?.Invoke(() =>
                        {
                            progress.Close();
                            // Failures inside the post arrive here as a faulted task; the catch
                            // below only sees errors raised while building the body or starting
                            // the task.
                            if (task.IsFaulted)
                            {
                                Serilog.Log.Error(task.Exception, "Error thrown while sending email.");
                                var mail = "Please share auto-generated email to " + Logger.GetSupportEmail();
                                MessageBox.Show(mail, "Logs Failed to Send", MessageBoxButton.OK);
                            }
                        }));
                }
                catch (Exception e)
                {
                    Serilog.Log.Error(e, "Error thrown while sending email.");
                    var mail = "Please share auto-generated email to " + Logger.GetSupportEmail();
                    MessageBox.Show(mail, "Logs Failed to Send", MessageBoxButton.OK);
                }
            }
        }

        private static void WriteLogsToApi(string requestId, string userId, string emailBody)
        {
            var apiPath = Utility.Configuration.GetConfig(Utility.Configuration.ConfigKey.ApiUrl);
            using (var formData = new MultipartFormDataContent())
            {
                // Null values are sent as empty strings so every form field is always present.
                formData.Add(new StringContent(userId ?? string.Empty), "UserId");
                formData.Add(new StringContent(requestId ?? string.Empty), "RequiestId");
                formData.Add(new StringContent(emailBody ?? string.Empty), "EmailBody");
                using (HttpClient client = new HttpClient())
                {

                    // The endpoint is the configured base URL with the log path appended by plain
                    // concatenation.
                    var result = client.PostAsync(apiPath + IssueReportingConstants.LogAPI, formData).Result;
                    if (!result.IsSuccessStatusCode)
                    {
                        Serilog.Log.Error("Unable to log issue, status code: {ReasonPhrase}", result.ReasonPhrase);
                        // Throwing here faults the task, which makes the continuation show the
                        // failure message.
                        throw new Exception("Unable to log issue : " + result.ReasonPhrase);
                    }
                }
            }
        }

        private static bool OfficeOutlookIsInstalled()
        {
            // Checks only whether the Outlook COM ProgID is registered on this machine.
            Type officeType = Type.GetTypeFromProgID("Outlook.Application");
            return officeType != null;
        }

        private static string ZipLogFolder()
        {
            // close logger to release the log file
            Serilog.Log.CloseAndFlush();
            var dirInfo = new DirectoryInfo(Constants.LogFolderPath);
            // Returns the full path of the log folder's most recently written file, or null when
            // the folder holds no files; no archive is made.
            var attachment = dirInfo.GetFiles().OrderBy(fi => fi.LastWriteTime).LastOrDefault();
            return attachment?.FullName;
        }

        private static void BuildErrorMessage(string applicationLoginUserId, string requestId, Exception exp)
        {
            // The request id appears in the log template only when it is non-empty.
            if (string.IsNullOrEmpty(requestId))
            {
                Serilog.Log.Error(exp, "Failed to send email from user: {applicationLoginUserId}.", applicationLoginUserId);
            }
            else
            {
                Serilog.Log.Error(exp, "Request: {requestId}, Failed to send email from user: {applicationLoginUserId}.", applicationLoginUserId, requestId);
            }
        }

        private static bool IsValidAttachment(string attachment)
        {
            var maxFileSizesInByte = 20971520; // 20 MB
            var fileInfo = new FileInfo(attachment);
            // The limit is strict, so a file of exactly 20971520 bytes is rejected;
            // FileInfo.Length throws if the file does not exist.
            return fileInfo.Length < maxFileSizesInByte;
        }

        public static void SendFeedbackToSupport(Application application,
            string commandName, Exception exp,
            params string[] attachments)
        {
            // Passing an empty request id makes the body omit the Request line.
            SendFeedbackToSupport(application, commandName, string.Empty, exp, attachments);
        }

        public static string GetSupportEmail()
        {
            // Opens the config file next to the executing assembly; the SupportEmail key must
            // exist in its appSettings.
            System.Configuration.Configuration con = ConfigurationManager.OpenExeConfiguration(System.Reflection.Assembly.GetExecutingAssembly().Location);
            return con.AppSettings.Settings["SupportEmail"].Value;
        }

        private static string GetEmailBody(Application application, string commandName, string requestId, Exception exp)
        {
            // Lines are separated with <br /> tags, so the body is meant to be read as HTML.
            var body = $"Command : {commandName} <br />";
            body += $"From : {application.Username}<br />";
            body += $"User : {application.LoginUserId}<br />";
            body += $"Version : {RevitVersion.GetPluginVersion()}<br />";
            if (!string.IsNullOrEmpty(requestId))
            {
                body += $"Request : {requestId}";
            }

            body += $"<br />------ ERROR ------";
            // The whole exception, including inner exceptions and stack trace, is serialized as
            // JSON.
            body += $" <br />{JsonConvert.SerializeObject(exp)}";
            return body;
        }

        internal static void HangFire(Exception ex)
        {
            // The saved path is discarded; only the file write matters here.
            SaveException(ex);
        }

        private static string SaveException(Exception ex)
        {
            var content = JsonConvert.SerializeObject(ex);
            string attachmentsLocation = Constants.TempFolderPath;
            var filePath = Path.Combine(attachmentsLocation, "exceptions.txt");
            // Each call overwrites exceptions.txt, so only the latest exception is kept.
            File.WriteAllText(filePath, content);
            return filePath;
        }
    }
}
