/*
 * Two duct cross-section shapes; explicit values keep their numbering stable if members are
 * reordered.
 */
namespace Numerics
{
    internal enum DuctShape
    {
        Round = 0,
        Rectangular = 1,
    }
}
