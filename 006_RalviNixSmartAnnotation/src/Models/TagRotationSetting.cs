/*
 * Auto is 0 and the default; Vertical is 1 and Horizontal is 2.
 */
namespace RalviNix.SmartAnnotation.Models
{
    public enum TagRotationSetting
    {
        Auto,
        Vertical,
        Horizontal
    }
}
