/*
 * Auto is 0 and so the default; Always is 1 and Off is 2.
 */
namespace RalviNix.SmartAnnotation.Models
{
    public enum TagLeaderMode
    {
        Auto,
        Always,
        Off
    }
}
