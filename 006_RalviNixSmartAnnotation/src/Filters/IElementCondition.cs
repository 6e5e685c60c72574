using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Filters
{
    /// <summary>
    /// A condition an element must meet before a tag position is applied to it.
    /// </summary>
    public interface IElementCondition
    {
        bool Validate(Element element);
    }
}
