/*
 * Names the processing states a view model can report, with explicit fixed integer values.
 */
namespace RalviNix.SmartAnnotation.Models
{
    public enum ViewModelStatus
    {
        Default = 0,
        Processing = 1,
        Queued = 2,
        ProcessingOnServer = 3,
        ReadyToApply = 4,
        Failed = 5,
        Error = 6,
        Warning = 7,
        NotStarted = 8
    }
}
