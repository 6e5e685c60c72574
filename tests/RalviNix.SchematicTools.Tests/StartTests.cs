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
        private static void SetAuthenticated(bool value) =>
            typeof(Application).GetProperty(nameof(Application.IsAuthenticated)).SetValue(null, value);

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
                Assert.False(new CommandEnabler().IsCommandAvailable(new UIApplication(), new CategorySet()));
            }
            finally
            {
                SetAuthenticated(false);
            }
        }
    }
}
