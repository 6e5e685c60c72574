using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RalviNix.SmartAnnotation.Models
{
    /// <summary>
    /// A class that contains the metadata of an annotation request.
    /// </summary>
    public class AnnotationRequest
    {
        /// <summary>
        /// The name of the JSON file containing the metadata of the annotation request.
        /// </summary>
        [JsonIgnore]
        public string JsonFile { get; set; }
        public string DocumentName { get; set; }
        public string ViewName { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public ArrangementJobSource JobSource { get; set; }
    }
}
