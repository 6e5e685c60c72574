/*
 * Tests AccountController and TokenRepository against the token store, which keeps one token per
 * product name. Each test uses its own product name so that tokens written by one test are not
 * read by another. The AuthenticationResponse written through TokenRepository is what
 * AccountController and later repositories are expected to read back.
 */
using RalviNix.Authentication.Infrastructure;
using RalviNix.Authentication.Controllers;
using RalviNix.Authentication.Model;
using Xunit;

namespace RalviNix.Authentication.Tests
{
    /// <summary>
    /// xUnit runs test classes that share a collection name one after another, so this class and
    /// FeatureManagerTests never write the token store at the same time.
    /// </summary>
    [Collection("Token store")]
    public class AccountControllerTests
    {
        [Fact]
        public void FreshMachineIsNotAuthenticatedAndTheCallerGoesOn()
        {
            var product = "TestNeverStored";
            bool? raised = null;
            // OnAuthenticated is static, so the handler only records calls for this test's product
            // and ignores calls raised for other products.
            Action<string, bool> handler = (p, ok) => { if (p == product) raised = ok; };
            AccountController.OnAuthenticated += handler;
            try
            {
                Assert.False(new AccountController(product, "user-id", "user").IsAuthenticated());
                // raised is a bool?, so this passes only when the event fired with false; if it
                // never fired, raised stays null and the assertion fails.
                Assert.False(raised);
            }
            finally
            {
                // The handler is removed in finally so that the static event does not keep it
                // after the test, even when an assertion fails.
                AccountController.OnAuthenticated -= handler;
            }
        }

        [Fact]
        public void GetTokenReadsTheStoredTokenUnderBothNames()
        {
            var product = "TestStored";
            var validUntil = new DateTime(2030, 1, 2, 3, 4, 5);
            // The token is written with the response's PascalCase properties and read back through
            // GetToken's snake_case ones; every field set here, the DateTime included, must
            // round-trip.
            new TokenRepository(product).SetToken(new AuthenticationResponse
            {
                PluginName = product, ShopifyUsername = "a@b.c", ValidUntil = validUntil, Signature = "sig", Message = "SUCCESSFUL"
            });

            var token = new AccountController(product, "user-id", "user").GetToken();

            Assert.Equal(product, token.plugin_name);
            Assert.Equal("a@b.c", token.shopify_username);
            Assert.Equal(validUntil, token.valid_until);
            Assert.Equal("sig", token.Signature);
            Assert.Equal("SUCCESSFUL", token.message);
        }

        [Fact]
        public void EachPluginKeepsItsOwnToken()
        {
            new TokenRepository("TestFirst").SetToken(new AuthenticationResponse { Signature = "first" });
            new TokenRepository("TestSecond").SetToken(new AuthenticationResponse { Signature = "second" });

            // Writing the TestSecond token must leave the TestFirst token as it was.
            Assert.Equal("first", new TokenRepository("TestFirst").GetToken().Signature);
        }
    }
}
