/*
 * Defines update-check request and response bodies for Newtonsoft.Json, with UpdateInfo nested
 * inside the response. VersionInfo has no JSON mapping.
 */
using System;
using Newtonsoft.Json;

namespace RalviNix.Authentication.Model
{
   public  class UpdateRequest
    {

        [JsonProperty("plugin_name")]
        public string PluginName { get; set; }
        /// <summary>
        /// CurrentVersion is sent under the key version.
        /// </summary>
        [JsonProperty("version")]
        public string CurrentVersion { get; set; }
        [JsonProperty("user_id")]
        public string UserId { get; set; }
    }

    public class UpdateResponse
    {

        /// <summary>
        /// This name is camelCase, unlike the snake_case keys around it.
        /// </summary>
        [JsonProperty("errorMessage")]
        public string Message { get; set; }
        [JsonProperty("success")]
        public bool Success { get; set; }
        /// <summary>
        /// This is null when update_info is missing, so check it before reading NextVersion or
        /// InstallerUrl.
        /// </summary>
        [JsonProperty("update_info")]
        public UpdateInfo UpdateInfo { get; set; }

    }

    public class UpdateInfo
    {
        /// <summary>
        /// These are public fields, which Newtonsoft.Json maps through JsonProperty just as it maps
        /// properties.
        /// </summary>
        [JsonProperty("next_version")]
        public string NextVersion;
        [JsonProperty("installer")]
        public string InstallerUrl;
        [JsonProperty("changelog")]
        public string ChangeLogUrl;
        [JsonProperty("mandatory")]
        public  bool IsMandatory;
    }
    
    public class VersionInfo
    {
        public string Version;
        public string InstallerUrl;
        public string ChangeLog;
        public bool IsMandatory;
    }
}
