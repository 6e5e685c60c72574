/*
 * Checks text typed into a WPF-bound field by parsing it with the document's units under the spec
 * that Spec names, so a subclass changes only the spec to validate another measure.
 */
using System.Globalization;
using System.Windows.Controls;
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Validation
{
    /// <summary>
    /// Accepts text that reads as a length in the document units and is not negative.
    /// </summary>
    public class LengthValidationRule : ValidationRule
    {
        private readonly Units _units;

        public LengthValidationRule(Units units)
        {
            _units = units;
        }

        /// <summary>
        /// Subclasses override this to parse under another spec.
        /// </summary>
        protected virtual ForgeTypeId Spec => SpecTypeId.Length;

        public override System.Windows.Controls.ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Zero is accepted and only negative values fail.
            if (!UnitFormatUtils.TryParse(_units, Spec, value?.ToString(), out var length) || length < 0)
                return new System.Windows.Controls.ValidationResult(false, Properties.Resources.InvalidLengthValueMessage);
            return System.Windows.Controls.ValidationResult.ValidResult;
        }
    }
}
