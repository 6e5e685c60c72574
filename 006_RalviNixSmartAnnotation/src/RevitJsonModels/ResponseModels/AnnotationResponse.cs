/*
 * Service reply to an arrangement request: success and cancel flags, messages, task state and
 * results under lower-camel JSON names, while RequestId keeps its C# name. Results starts as an
 * empty list, so it is non-null when the JSON omits it. Its items are abstract, so Json.NET needs
 * a converter such as ArrangementResultConverter to read them.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RalviNix.SmartAnnotation.RevitJsonModels.ResponseModels;

public class AnnotationResponse
{
    public AnnotationResponse()
    {
        this.Results = new List<ArrangementResult>();
    }

    [JsonProperty("userMessage")]
    public string UserMessage { get; set; }

    [JsonProperty("success")]
    public bool Success { get; set; }

    [JsonProperty("result")]
    public IEnumerable<ArrangementResult> Results { get; set; }

    [JsonProperty("errorMessage")]
    public string ErrorMessage { get; set; }

    [JsonProperty("canceled")]
    public bool Canceled { get; set; }

    [JsonProperty("taskState")]
    public string TaskState { get; set; }

    public string RequestId { get; set; }
}
