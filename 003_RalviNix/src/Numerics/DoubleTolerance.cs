/*
 * Extension comparisons on doubles that use a tolerance band around the difference `first -
 * second`. The strict tests need the difference to be beyond the band. The "not" tests also accept
 * differences strictly inside it.
 */
using System;

namespace Numerics
{
    internal static class DoubleTolerance
    {
        internal static bool IsBelowWithTolerance(this double first, double second, double tolerance)
        {
            return first - second < -tolerance;
        }

        internal static bool IsNotAboveWithTolerance(this double first, double second, double tolerance)
        {
            var difference = first - second;
            // For example, with tolerance 0.01, first 1.005 and second 1.0 give a difference of
            // 0.005, so the result counts as not above.
            return difference < -tolerance || Math.Abs(difference) < tolerance;
        }

        internal static bool IsAboveWithTolerance(this double first, double second, double tolerance)
        {
            return first - second > tolerance;
        }

        internal static bool IsNotBelowWithTolerance(this double first, double second, double tolerance)
        {
            var difference = first - second;
            return difference > tolerance || Math.Abs(difference) < tolerance;
        }
    }
}
