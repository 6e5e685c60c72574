/*
 * Lifetime choices: one shared instance, one per scope, or a new one each time.
 */
namespace RalviNix.Revit.CompositeApplication.Common.Attributes;

public enum InstanceMode
{
    Singleton,
    Scoped,
    Transient
}
