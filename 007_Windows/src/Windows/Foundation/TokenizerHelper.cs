/*
 * Picks the separator for a list of numbers so that it cannot clash with the culture's decimal
 * separator.
 */
using System;
using System.Globalization;

namespace Windows.Foundation
{
    internal static class TokenizerHelper
    {
        public static char GetNumericListSeparator(IFormatProvider provider)
        {
            char numericSeparator = ',';
            NumberFormatInfo numberFormat = NumberFormatInfo.GetInstance(provider);
            // For a culture whose decimal separator is ",", this returns ';', so "1,5;2,5" splits
            // cleanly; an empty decimal separator keeps ','.
            if ((numberFormat.NumberDecimalSeparator.Length > 0)
                && (numericSeparator == numberFormat.NumberDecimalSeparator[0]))
            {
                numericSeparator = ';';
            }
            return numericSeparator;
        }
    }

}
