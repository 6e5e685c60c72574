/*
 * Defines a request body for Newtonsoft.Json, where each property is written under the snake_case
 * name given in its JsonProperty attribute.
 */
using Newtonsoft.Json;
using System;

namespace RalviNix.Authentication.Model
{
    public class AuthenticationRequest
    {
        /// <summary>
        /// CreateTime is not nullable, so if it is never set it is written as DateTime.MinValue.
        /// </summary>
        [JsonProperty("create_time")]
        public DateTime CreateTime { get; set; } 

        [JsonProperty("plugin_name")]
        public string PluginName { get; set; }

        [JsonProperty("username")]
        public string Username { get; set; }

        [JsonProperty("login_user_id")]
        public string LoginUserId { get; set; }

        [JsonProperty("shopify_username")]
        public string ShopifyUsername { get; set; }

        [JsonProperty("shopify_password")]
        public string ShopifyPassword { get; set; }

        [JsonProperty("action")]
        public string Action { get; set; }
        /// <summary>
        /// This is a string, while the response maps valid_until to a DateTime, so the caller must
        /// format it.
        /// </summary>
        [JsonProperty("valid_until")]
        public string ValidateUntil { get; set; }

        /// <summary>
        /// The signature goes out as the caller sets it; nothing here computes it.
        /// </summary>
        [JsonProperty("signature")]
        public string Signature { get; set; }
        
        [JsonProperty("first_name")]
        public string FirstName { get; set; }
        
        [JsonProperty("last_name")]
        public string LastName { get; set; }
        
        [JsonProperty("phone")]
        public string Phone { get; set; }
        
        [JsonProperty("company")]
        public string Company { get; set; }

    }

 
}
