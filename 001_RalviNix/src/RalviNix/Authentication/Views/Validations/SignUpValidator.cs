/*
 * Checks the e-mail, password and phone fields in that order. Results are produced lazily as the
 * caller enumerates, and each is either ValidResult or an error carrying its resource message.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using RalviNix.Authentication.Views.ViewModel;
using AppResources = RalviNix.Authentication.Properties.Resources;

namespace RalviNix.Authentication.Views.Validations
{
    /// <summary>
    /// One result per field of the sign-up form; Login shows the invalid ones.
    /// </summary>
    public class SignUpValidator
    {
        public IEnumerable<ValidationResult> Validate(SignUpViewModel model)
        {
            yield return Check(Regex.IsMatch(model.Email ?? string.Empty, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"), AppResources.EmailValidationMessage);
            yield return Check(!string.IsNullOrEmpty(model.Password), AppResources.PasswordValidationMessage);
            // An empty phone gets its own message. Otherwise it needs at least six digits, spaces,
            // brackets or dashes after an optional leading plus, so 12-34-56 passes and 12345
            // fails.
            yield return string.IsNullOrWhiteSpace(model.Phone)
                ? Check(false, AppResources.EmptyPhoneMessage)
                : Check(Regex.IsMatch(model.Phone, @"^\+?[0-9 ()-]{6,}$"), AppResources.PhoneValidationMessage);
        }

        private static ValidationResult Check(bool isValid, string message) =>
            isValid ? ValidationResult.ValidResult : new ValidationResult(false, message);
    }
}
