/*
 * Values start at 1, which leaves 0 unnamed; FAILED is an alias of Failed (6), so the two compare
 * equal.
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
        Not_Found = 8,
        FAILED = Failed,
        COMPLETED = 9,
        BLOCKED = 10,
        WARNING = 11,
        CRASHED = 12
    }
}
