/*
 * Plain data record for one saved API endpoint, serialized to and from JSON by the endpoint
 * configuration service.
 */
namespace RalviNix.SmartAnnotation.Services
{
    internal class ApiEndPoint
    {
        public bool Default { get; set; }
        public string Url { get; set; }
        public string BackendVersion { get; set; }
        public bool ActivateLiteMode { get; set; }
        public bool Async { get; set; }
    }
}
