/*
 * Maps a submit response onto public fields, each tied to a JSON key by a Newtonsoft attribute;
 * for example, a "request_id" value fills RequestId.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RalviNix.SmartAnnotation.RevitJsonModels.ResponseModels
{
    public class RequestSubmitResult
    {
        [JsonProperty("success")]
        public bool Success;
        [JsonProperty("request_id")]
        public string RequestId;
        /// <summary>
        /// If the key is absent, this field stays 0, because an int cannot be null.
        /// </summary>
        [JsonProperty("timeout")]
        public int Timeout;
        [JsonProperty("errorMessage")]
        public string ErrorMessage;
    }
}
