using System;
using System.Collections.Generic;
using System.Linq;
using Authentication.Client;
using RalviNix.Authentication.Infrastructure;
using RalviNix.Authentication.Model;
using RalviNix.Authentication.Constants;
using Serilog;

namespace RalviNix.Authentication.Services
{
    public class FeatureManager : IFeatureManager
    {
        private readonly ITokenRepository _tokenRepository;
        /// <summary>
        /// This manager's plugin's feature set; null when its token lists no features.
        /// </summary>
        private Dictionary<string, bool> _features;

        public FeatureManager(string pluginName, ITokenRepository tokenRepository = null)
        {
            _tokenRepository = tokenRepository ?? new TokenRepository(pluginName);
            // Any failure to read the token is logged and swallowed, leaving no features.
            Initial();
        }

        /// <summary>
        /// Check if enter feature is enable or disable
        /// </summary>
        /// 
        /// <param name="feature">Feature's name</param>
        /// 
        /// <returns>True if feature is enable, otherwise False.</returns>
        public bool IsEnabled(string feature) =>
            (_features?.ContainsKey(feature) ?? false) && _features[feature];

        /// <summary>
        /// Get list of activate features
        /// </summary>
        /// 
        /// <returns>List of activate features in string format.</returns>
        public IEnumerable<string> ActiveFeatures => _features?.Where(b => b.Value)
            .Select(b => b.Key) ?? new List<string> { };

        /// <summary>
        /// Initial feature's manager
        /// </summary>
        private void Initial()
        {
            try
            {
                var token = _tokenRepository.GetToken();
                // Throws on a repeated feature name; the catch below then leaves no features.
                _features = token.Features?.ToDictionary(a => a.Name, b => b.Active);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "An error occurred while getting user's access.");
            }
        }
    }

}
