/*
 * Contravariant in T, so a validator for a base class can serve for derived types.
 */
namespace RalviNix.SmartAnnotation.Validation
{
    internal interface IValidator<in T> where T: class
    {
        ValidationResult Validate(T model);
    }
}
