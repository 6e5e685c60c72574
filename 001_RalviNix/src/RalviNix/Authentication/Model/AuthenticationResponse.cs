/*
 * Defines a response body read with Newtonsoft.Json and the Feature entries of its features array.
 * It also exposes read-only aliases that reuse some JSON names.
 */
using Newtonsoft.Json;
using System;

namespace RalviNix.Authentication.Model
{
   public  class AuthenticationResponse
    {
        /// <summary>
        /// If trial_days is missing, TrialDays stays 0.
        /// </summary>
        [JsonProperty("trial_days")]
        public int TrialDays { get; set; } 

        [JsonProperty("username")]
        public string Username { get; set; }

        [JsonProperty("login_user_id")]
        public string LoginUserId { get; set; }

        [JsonProperty("plugin_name")]
        public string PluginName { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
        /// <summary>
        /// Errors is a plain string, so a JSON array or object in this field will not deserialize.
        /// </summary>
        [JsonProperty("errors")]
        public string Errors { get; set; }

        /// <summary>
        /// ValidUntil and TokenExpireDate are not nullable, so a missing value leaves
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty("valid_until")]
        public DateTime ValidUntil { get; set; }

        [JsonProperty("signature")]
        public string Signature { get; set; }

        [JsonProperty("shopify_username")]
        public string ShopifyUsername { get; set; }
        /// <summary>
        /// This is null when features is missing, so check it before looping.
        /// </summary>
        [JsonProperty("features")]
        public Feature[] Features { get; set; }
        
        [JsonProperty("token_expires_at")]
        public DateTime TokenExpireDate { get; set; }

        // The smart annotation add-in reads these under their wire names.
        [JsonIgnore] public string plugin_name => PluginName;
        /// <summary>
        /// Each alias needs JsonIgnore, because otherwise it would share a JSON name with its
        /// source and Newtonsoft.Json would reject the type.
        /// </summary>
        [JsonIgnore] public string shopify_username => ShopifyUsername;
        [JsonIgnore] public DateTime valid_until => ValidUntil;
        [JsonIgnore] public string signature => Signature;
        [JsonIgnore] public string message => Message;

    }

    /// <summary>
    /// If active is missing, Active defaults to false.
    /// </summary>
    public class Feature {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("active")]
        public bool Active { get; set; }
    }
}
