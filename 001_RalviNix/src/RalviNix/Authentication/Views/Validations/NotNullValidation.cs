/*
 * A WPF validation rule that fails with NotNullValidationMessage for null, empty or
 * white-space-only input.
 */
using System.Globalization;
using System.Windows.Controls;
using AppResources = RalviNix.Authentication.Properties.Resources;

namespace RalviNix.Authentication.Views.Validations
{
    public class NotNullValidation : ValidationRule
    {
        /// <summary>
        /// value as string gives null for any non-string value, so such a value fails as well.
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo) =>
            string.IsNullOrWhiteSpace(value as string)
                ? new ValidationResult(false, AppResources.NotNullValidationMessage)
                : ValidationResult.ValidResult;
    }
}
