/*
 * Fitting categories, each base kind followed by its small variant, then reducer and two uppercase
 * members.
 */
namespace Numerics
{
    internal enum FittingKind
    {
        Elbow = 0,
        ElbowSmall = 1,
        Tee = 2,
        TeeSmall = 3,
        Cross = 4,
        CrossSmall = 5,
        Reducer = 6,
        OPPOSITE = 7,
        SAME = 8,
    }
}
