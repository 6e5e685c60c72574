/*
 * Holds shared error message text for argument checks.
 */
namespace Windows.Foundation
{
    internal static class GSR
    {
        public static string ArgumentOutOfRange_NeedNonNegNum = "Non-negative number required.";
    }
}
