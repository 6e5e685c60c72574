/*
 * None is 0, so a default-initialized field reads as None.
 */
namespace RalviNix.SmartAnnotation.Models
{
    public enum ElementOrientation
    {
        None,
        Vertical,
        Horizontal
    }
}
