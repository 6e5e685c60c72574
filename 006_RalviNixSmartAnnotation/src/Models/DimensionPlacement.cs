/*
 * Eight placement options with implicit values 0 to 7, starting at CenterLine.
 */
namespace RalviNix.SmartAnnotation.Models
{
    public enum DimensionPlacement
    {
        CenterLine,
        Face,
        InteriorFace,
        ExteriorFace,
        ObjectCenter,
        Upper,
        Lower,
        Opening
    }
}
