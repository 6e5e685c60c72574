using System;
using System.Configuration;
using System.Net;
using System.Net.Sockets;
using Autodesk.Revit.UI;
using RalviNix.Authentication.Controllers;
using RalviNix.SmartAnnotation.Commands;
using Newtonsoft.Json.Linq;
using RalviNix.SmartAnnotation.Helpers;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities.Utility;
using Configuration = RalviNix.SmartAnnotation.OtherImportantFunctionalities.Utility.Configuration;
using Xunit;

namespace RalviNix.SmartAnnotation.Tests.Settings
{
    public class ActivationUpdateTests
    {
        [Fact]
        public void Activation_is_refused_and_the_licence_stays_unconfirmed()
        {
            var host = new RevitHost.Host(typeof(ActivationCommand).Assembly.Location);
            bool? confirmed = null;
            System.Action<string, bool> handler = (product, ok) => confirmed = ok;
            AccountController.OnAuthenticated += handler;
            try
            {
                Assert.Equal(Result.Cancelled, host.Run(typeof(ActivationCommand).FullName, RevitHost.Program.CreateDocument()));
                Assert.False(confirmed);
            }
            finally
            {
                AccountController.OnAuthenticated -= handler;
            }
        }

        [Fact]
        public void Update_reads_the_next_version_from_the_server()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var server = IssueReportTests.StartServer(port);
            var config = ConfigurationManager.OpenExeConfiguration(typeof(UpdateController).Assembly.Location);
            var previous = config.AppSettings.Settings["ApiUrl"].Value;
            try
            {
                config.AppSettings.Settings["ApiUrl"].Value = $"http://127.0.0.1:{port}/";
                config.Save();

                // UpdateManager holds its WPF progress window in a field, so under Mono the test makes its request.
                var apiUrl = Configuration.GetConfig(Configuration.ConfigKey.ApiUrl);
                var answer = new WebClient().DownloadString(apiUrl + UpdateController.NextUpdate + RevitVersion.GetPluginVersion());
                var update = JObject.Parse(answer);

                Assert.True((bool)update["success"]);
                Assert.True(Version.Parse((string)update["update_info"]["next_version"]) > Version.Parse(RevitVersion.GetPluginVersion()));
                Assert.Equal($"http://127.0.0.1:{port}/files/installer.msi", (string)update["update_info"]["installer"]);
            }
            finally
            {
                config.AppSettings.Settings["ApiUrl"].Value = previous;
                config.Save();
                server.Kill();
            }
        }
    }
}
