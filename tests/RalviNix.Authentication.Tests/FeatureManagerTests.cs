/*
 * Tests FeatureManager, which is built for one product name and answers from the Features list of
 * the token stored under that name. Tokens are written through TokenRepository before each manager
 * is made.
 */
using RalviNix.Authentication.Infrastructure;
using RalviNix.Authentication.Model;
using RalviNix.Authentication.Services;
using Xunit;

namespace RalviNix.Authentication.Tests
{
    [Collection("Token store")]
    public class FeatureManagerTests
    {
        [Fact]
        public void FeaturesComeFromTheStoredToken()
        {
            // One feature is active and one is inactive, so IsEnabled must look at Active and not
            // just at whether the name is present.
            new TokenRepository("TestFeatures").SetToken(new AuthenticationResponse
            {
                Features = new[] { new Feature { Name = "Export", Active = true }, new Feature { Name = "Arrange", Active = false } }
            });

            var features = new FeatureManager("TestFeatures");

            // An inactive feature and a name absent from the list both give false; ActiveFeatures
            // lists only the names of active features.
            Assert.True(features.IsEnabled("Export"));
            Assert.False(features.IsEnabled("Arrange"));
            Assert.False(features.IsEnabled("Unknown"));
            Assert.Equal(new[] { "Export" }, features.ActiveFeatures);
        }

        [Fact]
        public void EachManagerKeepsItsOwnPluginsFeatures()
        {
            new TokenRepository("TestExporter").SetToken(new AuthenticationResponse { Features = new[] { new Feature { Name = "Export", Active = true } } });
            new TokenRepository("TestArranger").SetToken(new AuthenticationResponse { Features = new[] { new Feature { Name = "Arrange", Active = true } } });

            var exporter = new FeatureManager("TestExporter");
            // A product with no stored token gives an empty feature list rather than an exception.
            var unlicensed = new FeatureManager("TestNeverStored");
            // A third manager is built after the first so the test can check that building it
            // leaves the exporter's features unchanged.
            new FeatureManager("TestArranger");

            Assert.Equal(new[] { "Export" }, exporter.ActiveFeatures);
            Assert.Empty(unlicensed.ActiveFeatures);
        }
    }
}
