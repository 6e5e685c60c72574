/*
 * Two host kinds with implicit values: Element is 0 and LinkElement is 1.
 */
namespace RalviNix.SmartAnnotation.Models
{
    public enum AnnotationHostType
    {
        Element,
        LinkElement
    }
}
