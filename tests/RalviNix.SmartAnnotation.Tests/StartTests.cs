/*
 * Starts the add-in through a host built from its assembly path, then checks that the ribbon holds
 * the three resource-titled panels and that every push button names a command type in that
 * assembly.
 */
using System.IO;
using System.Linq;
using Autodesk.Revit.UI;
using RalviNix.SmartAnnotation.Properties;
using Xunit;

namespace RalviNix.SmartAnnotation.Tests
{
    public class StartTests
    {
        [Fact]
        public void Start_builds_the_ribbon_of_the_resource_strings_on_command_types_of_the_add_in()
        {
            // The add-in keeps its logs under the user profile.
            Environment.SetEnvironmentVariable("USERPROFILE", Path.Combine(Path.GetTempPath(), "sano-start-test"));
            var assembly = typeof(SmartAnnotationApplication).Assembly;
            var host = new RevitHost.Host(assembly.Location);

            host.Start();

            var panels = host.Ui.Panels.Select(p => p.Name).ToList();
            Assert.Contains(Resources.TagPanelTitle, panels);
            Assert.Contains(Resources.AnnotatePanelTitle, panels);
            Assert.Contains(Resources.DimensionPanelTitle, panels);
            var buttons = host.Ui.Panels.SelectMany(p => p.GetItems()).OfType<PushButton>().ToList();
            // Without this check, Assert.All would pass vacuously on a ribbon with no buttons.
            Assert.NotEmpty(buttons);
            // GetType returns null for a class name not found in the add-in assembly, and
            // IsAssignableFrom(null) is false, so such a button fails with its class name as the
            // message.
            Assert.All(buttons, b => Assert.True(typeof(IExternalCommand).IsAssignableFrom(assembly.GetType(b.ClassName)), b.ClassName));
        }
    }
}
