using System.Collections.Generic;
using Authentication.Client;
using Newtonsoft.Json;
using RalviNix.Authentication.Model;

namespace RalviNix.Authentication.Infrastructure
{
    /// <summary>
    /// Keeps each plugin's token in the user settings (AppSettings.JWT), keyed by plugin name.
    /// </summary>
    public class TokenRepository : ITokenRepository
    {
        private readonly string _pluginName;

        public TokenRepository(string pluginName)
        {
            _pluginName = pluginName;
        }

        /// <summary>
        /// Null when no token is stored for the plugin.
        /// </summary>
        public AuthenticationResponse GetToken() =>
            Tokens().TryGetValue(_pluginName, out var token) ? token : null;

        public void SetToken(AuthenticationResponse token)
        {
            var tokens = Tokens();
            tokens[_pluginName] = token;
            AppSettings.Default.JWT = JsonConvert.SerializeObject(tokens);
            AppSettings.Default.Save();
        }

        private static Dictionary<string, AuthenticationResponse> Tokens() =>
            JsonConvert.DeserializeObject<Dictionary<string, AuthenticationResponse>>(AppSettings.Default.JWT ?? string.Empty)
            ?? new Dictionary<string, AuthenticationResponse>();
    }
}
