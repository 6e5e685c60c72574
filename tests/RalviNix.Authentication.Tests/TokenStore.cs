using System.Configuration;
using RalviNix.Authentication.Infrastructure;
using Xunit;

namespace RalviNix.Authentication.Tests
{
    /// <summary>
    /// The tests that store tokens: the user's settings (AppSettings.JWT) are saved before the first and put back after the last.
    /// </summary>
    [CollectionDefinition("Token store")]
    public class TokenStore : ICollectionFixture<TokenStore.SavedSettings>
    {
        public class SavedSettings : IDisposable
        {
            private readonly ApplicationSettingsBase _settings = (ApplicationSettingsBase)typeof(TokenRepository).Assembly
                .GetType("Authentication.Client.AppSettings").GetProperty("Default").GetValue(null);
            private readonly object _jwt;

            public SavedSettings() => _jwt = _settings["JWT"];

            public void Dispose()
            {
                _settings["JWT"] = _jwt;
                _settings.Save();
            }
        }
    }
}
