/*
 * Checks the SchematicTools start-up wiring: whether CommandEnabler makes the command available
 * for each licence state, document kind and view type, and which class names the ribbon registers.
 * Host builds a minimal UIApplication around one active view. SetAuthenticated changes the static
 * licence flag by reflection, so the licensed test puts it back to false in a finally block. The
 * ribbon test does not run CreateUi; it reads CreateUi's string literals from its IL and checks
 * that each name resolves to a type in the assembly.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RalviNix.SchematicTools;
using Xunit;

namespace RalviNix.SchematicTools.Tests
{
    // Application.IsAuthenticated is static: these tests set it, so they do not run in parallel with others.
    [Collection("Application state")]
    public class StartTests
    {
        /// <summary>
        /// Sets the static property by reflection, passing a null target as static members require;
        /// the value stays in place for later tests in the collection until it is set again.
        /// </summary>
        private static void SetAuthenticated(bool value) =>
            typeof(Application).GetProperty(nameof(Application.IsAuthenticated)).SetValue(null, value);

        /// <summary>
        /// Returns a UIApplication whose active document has exactly one view, of the given type.
        /// This is the state IsCommandAvailable inspects.
        /// </summary>
        private static UIApplication Host(ViewType viewType, bool familyDocument = false)
        {
            var document = new Document { IsFamilyDocument = familyDocument };
            document.ActiveView = document.Add(new View { ViewType = viewType });
            return new UIApplication { ActiveUIDocument = new UIDocument(document) };
        }

        [Fact]
        public void CommandEnabler_refuses_without_licence_whatever_the_view()
        {
            SetAuthenticated(false);
            Assert.False(new CommandEnabler().IsCommandAvailable(Host(ViewType.FloorPlan), new CategorySet()));
        }

        /// <summary>
        /// With a licence, only FloorPlan and ThreeD views in a project document should enable the
        /// command. Drafting, detail and section views are refused, and so is a floor plan in a
        /// family document.
        /// </summary>
        [Theory]
        [InlineData(ViewType.FloorPlan, false, true)]
        [InlineData(ViewType.ThreeD, false, true)]
        [InlineData(ViewType.DraftingView, false, false)]
        [InlineData(ViewType.Detail, false, false)]
        [InlineData(ViewType.Section, false, false)]
        [InlineData(ViewType.FloorPlan, true, false)]
        public void CommandEnabler_with_licence_takes_project_model_views_only(ViewType viewType, bool familyDocument, bool expected)
        {
            SetAuthenticated(true);
            try
            {
                Assert.Equal(expected, new CommandEnabler().IsCommandAvailable(Host(viewType, familyDocument), new CategorySet()));
                // A UIApplication with no active document must be refused even when the licence is
                // set.
                Assert.False(new CommandEnabler().IsCommandAvailable(new UIApplication(), new CategorySet()));
            }
            finally
            {
                SetAuthenticated(false);
            }
        }

        [Fact]
        public void Ribbon_registers_command_and_availability_classes_of_the_assembly()
        {
            // CreateUi cannot run here (its icons are WPF images, absent under Mono), so the class names are
            // read from its code: the plain-word string literals, less the appSettings key, are the command
            // names it appends to "<assembly>.SchematicTools.".
            var createUi = typeof(Application).GetMethod("CreateUi", BindingFlags.Instance | BindingFlags.NonPublic);
            var il = createUi.GetMethodBody().GetILAsByteArray();
            // Each ldstr instruction (opcode 0x72) is followed by a four-byte little-endian
            // metadata token whose high byte, 0x70, marks the user-string heap. Resolving the
            // token at i + 1 gives the literal. The range stops four bytes short of the end so
            // that il[i + 4] stays in bounds.
            var names = Enumerable.Range(0, il.Length - 4)
                .Where(i => il[i] == 0x72 && il[i + 4] == 0x70)
                .Select(i => createUi.Module.ResolveString(BitConverter.ToInt32(il, i + 1)))
                .Where(s => Regex.IsMatch(s, "^[A-Za-z]+$") && s != "FaqUrl")
                .Distinct().ToList();
            var prefix = typeof(Application).Assembly.GetName().Name + ".SchematicTools.";
            var assembly = typeof(Application).Assembly;

            // Distinct keeps the first occurrence of each name, so this ordered comparison follows
            // the order in which the literals appear in CreateUi's IL.
            Assert.Equal(new[] { "CreateSchematic", "Settings", "ActivationCommand", "AboutCommand", "FaqCommand", "UpdateCommand" }, names);
            // Each name is passed as the failure message so a failure shows which class did not
            // resolve. GetType returns null for an unknown name, and IsAssignableFrom(null) is
            // false.
            Assert.All(names, n => Assert.True(typeof(IExternalCommand).IsAssignableFrom(assembly.GetType(prefix + n)), n));
            // The availability class name is taken from the resource table, not from the IL scan.
            Assert.True(typeof(IExternalCommandAvailability).IsAssignableFrom(assembly.GetType(prefix + Properties.Resources.CommandEnablerClassName)));
        }
    }
}
