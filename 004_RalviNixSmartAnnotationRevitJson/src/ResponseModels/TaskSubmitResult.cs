/*
 * Uses public fields instead of properties for the success flag and request id.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels.ResponseModels
{
    public class TaskSubmitResult
    {
        public bool success;
        public string request_id;
    }
}
