/*
 * Empty marker attribute for properties, one per property, inherited by overrides.
 */
namespace RalviNix.SmartAnnotation.Models
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class CompareIgnoreAttribute : Attribute
    {
    }
}
