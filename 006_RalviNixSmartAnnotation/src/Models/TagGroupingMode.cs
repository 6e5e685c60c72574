/*
 * Activated is 0, so an uninitialized value reads as Activated.
 */
namespace RalviNix.SmartAnnotation.Models
{
    public enum TagGroupingMode
    {
        Activated,
        Deactivated
    }
}
