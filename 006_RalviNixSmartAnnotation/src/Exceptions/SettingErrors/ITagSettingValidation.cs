/*
 * Validate checks one ElementTag and returns a TagSettingValidationResult.
 */
using RalviNix.SmartAnnotation.Views;


namespace RalviNix.SmartAnnotation.Exceptions.SettingErrors
{
    internal interface ITagSettingValidation
    {
        TagSettingValidationResult Validate(ElementTag tag);
    }
}
