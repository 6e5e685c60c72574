/*
 * Customize is 0, which makes it the default over Auto.
 */
namespace RalviNix.SmartAnnotation.Models
{
    public enum TagLeaderTypeMode
    {
        Customize, Auto
    }
}
