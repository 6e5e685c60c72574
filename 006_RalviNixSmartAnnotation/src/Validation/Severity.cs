/*
 * Error is 0, Warning 1 and Info 2, the reverse of ErrorLevel.
 */
namespace RalviNix.SmartAnnotation.Validation
{
    public enum Severity
    {
        Error,
        Warning,
        Info
    }
}
