/*
 * Invalid is -1, so it stays apart from the valid conventions 0 through 4.
 */
namespace RalviNix.SmartAnnotation.Models
{
    internal enum DimensionReadConvention
    {
        Invalid = -1,
        Horizontal = 0,

        UpThenLeft = 1,
        UpThenRight = 2,

        LeftThenUp = 3,
        RightThenUp = 4,
    }
}
