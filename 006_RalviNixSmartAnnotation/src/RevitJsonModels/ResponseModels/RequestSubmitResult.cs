/*
 * Reply to submitting a request, held in public fields; the JSON key request_id maps to RequestId,
 * and Timeout is an integer.
 */
using Newtonsoft.Json;

namespace RalviNix.SmartAnnotation.RevitJsonModels.ResponseModels;

public class RequestSubmitResult
{
    [JsonProperty("success")]
    public bool Success;

    [JsonProperty("request_id")]
    public string RequestId;

    [JsonProperty("timeout")]
    public int Timeout;

    [JsonProperty("errorMessage")]
    public string ErrorMessage;
}
