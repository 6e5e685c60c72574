/*
 * A message with a severity that is Error unless one is given; ValidationResult.IsValid turns
 * false only on Error.
 */
namespace RalviNix.SmartAnnotation.Validation
{
    public class ValidationFailure
    {
        public ValidationFailure(string message, Severity severity = Severity.Error)
        {
            Message = message;
            Severity = severity;
        }

        public string Message { get; }

        public Severity Severity { get; }
    }
}
