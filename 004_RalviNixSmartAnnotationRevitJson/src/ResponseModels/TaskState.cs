/*
 * Numbers task states from 1 to 8, so the default value 0 matches no named state.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels.ResponseModels
{
    public enum TaskState
    {
        Pending = 1,
        Running = 2,
        Done = 3,
        Cancel = 4,
        Timeout = 5,
        Failed = 6,
        Expired = 7,
        Not_Found = 8
    }
}
