/*
 * Collects failures; IsValid is true when none has Error severity, so an empty list is valid.
 */
using System.Collections.Generic;
using System.Linq;

namespace RalviNix.SmartAnnotation.Validation
{
    public class ValidationResult
    {
        public List<ValidationFailure> Errors { get; } = new List<ValidationFailure>();

        public bool IsValid => Errors.All(e => e.Severity != Severity.Error);
    }
}
