/*
 * Cuts a string longer than maxLength to maxLength characters ending in "...". Shorter strings and
 * null come back unchanged.
 */
namespace RalviNix.SmartAnnotation.Extensions;

static class StringExtensions
{
  public static string Truncate(this string value, int maxLength)
  {
    int length = value?.Length ?? 0;
    if (length <= maxLength || value == null) return value;

    // For example, a 10-character string with maxLength 5 keeps 2 characters and adds "...",
    // giving 5 in total.
    return value[..(maxLength - 3)] + "...";
  }
}
