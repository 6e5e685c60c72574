/*
 * Explicit values 1 to 6 pair up/down and right/left variants; TOP_CENTER, at 7, has no pair.
 */
namespace RalviNix.SmartAnnotation.Models
{
    public enum LeaderTypes 
    {
        UP_DOWN_90DEGREE = 1,
        RIGHT_LEFT_90DEGREE = 2,
        UP_DOWN_45DEGREE = 3,
        RIGHT_LEFT_45DEGREE = 4,
        UP_DOWN_DIRECT = 5,
        RIGHT_LEFT_DIRECT = 6,
        TOP_CENTER = 7
    }
}
