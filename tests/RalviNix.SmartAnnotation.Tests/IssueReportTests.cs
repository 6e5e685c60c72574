/*
 * Checks that an error report, built by Logger's private static methods, reaches a local server
 * process and is stored there as a JSON file. The test starts the server on a fresh temporary
 * folder and calls GetEmailBody and WriteLogsToApi by reflection. It then reads the first stored
 * issue and kills the process in a finally block. StartServer is internal so other tests can start
 * the same server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities;
using Xunit;

namespace RalviNix.SmartAnnotation.Tests
{
    public class IssueReportTests
    {
        /// <summary>
        /// Logger.SendFeedbackToSupport asks with a WPF message box first: the report is built and sent beneath it
        /// (GetEmailBody, WriteLogsToApi) to the ApiUrl of the add-in's config, where stubs/Server listens.
        /// </summary>
        [Fact]
        public void A_command_error_is_stored_by_the_server()
        {
            // A new GUID-named folder per run, so issue-1.json can only have been written during
            // this test.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "issues-" + Guid.NewGuid().ToString("N"))).FullName;
            using var process = StartServer(5080, folder);
            try
            {
                var application = new Autodesk.Revit.ApplicationServices.Application { LoginUserId = "user-7", Username = "Ann" };
                // The arguments are passed by position and must match the order of the private
                // method's parameters.
                var body = Call("GetEmailBody", application, "RemoveTagsCommand", "request-1", new InvalidOperationException("tag lost"));
                Call("WriteLogsToApi", "request-1", application.LoginUserId, body);

                var report = File.ReadAllText(Path.Combine(folder, "issue-1.json"));
                Assert.Contains("user-7", report);
                // The key is matched exactly as it is spelt in the report body.
                Assert.Contains("RequiestId", report);
                Assert.Contains("Command : RemoveTagsCommand", report);
                Assert.Contains("tag lost", report);
            }
            finally
            {
                process.Kill();
            }
        }

        /// <summary>stubs/Server on the port, storing in the folder; returned once it listens.</summary>
        internal static Process StartServer(int port, string folder = ".")
        {
            var bin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Climbs five levels from the test output folder, then enters the server's build
            // output. bin.Parent.Name supplies the configuration folder so that it matches the
            // test's own build.
            var server = Path.Combine(bin.Parent.Parent.Parent.Parent.Parent.FullName, "stubs", "Server", "bin", bin.Parent.Name, "net48", "Server.exe");
            // Runs the server under mono with the port and the folder as arguments. Standard
            // output is redirected so the next line can wait on it.
            var process = Process.Start(new ProcessStartInfo("mono", $"\"{server}\" {port} \"{folder}\"") { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the server writes its first line, taken as the sign that it is
            // listening, or until its output closes.
            process.StandardOutput.ReadLine();
            return process;
        }

        /// <summary>
        /// Finds a non-public static method of Logger by name. Any exception the method throws
        /// reaches the caller wrapped in a TargetInvocationException.
        /// </summary>
        private static object Call(string name, params object[] arguments) =>
            typeof(Logger).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, arguments);
    }
}
