/*
 * Compares doubles within a tolerance that defaults to 0.001: equality goes to a shared helper,
 * and the ordered tests join a strict comparison with that equality check.
 */
namespace RalviNix.SmartAnnotation.Extensions
{
    /// <summary>
    /// Comparisons of lengths and angles within a tolerance.
    /// </summary>
    public static class PointExtensions
    {
        public static bool IsAlmostEqual(this double first, double second, double tolerance = 0.001)
        {
            return OtherImportantFunctionalities.Extensions.IsAlmostEqual(first, second, tolerance);
        }

        public static bool IsGreaterThan(this double first, double second, double tolerance = 0.001)
        {
            // The value must pass the tolerance band entirely: with the default, 1.0015 against
            // 1.0 passes but 1.0005 does not.
            return first > second + tolerance;
        }

        public static bool IsGreaterOrAlmostEqual(this double first, double second, double tolerance = 0.001)
        {
            return first > second || first.IsAlmostEqual(second, tolerance);
        }

        public static bool IsSmallerOrAlmostEqual(this double first, double second, double tolerance = 0.001)
        {
            return first < second || first.IsAlmostEqual(second, tolerance);
        }
    }
}
