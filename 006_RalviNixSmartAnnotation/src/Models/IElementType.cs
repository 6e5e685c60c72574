/*
 * Read-only description of an element type: display strings, a long Id, its BuiltInCategory and
 * whether it is linked.
 */
using Autodesk.Revit.DB;

using RalviNix.SmartAnnotation.Repositories;

namespace RalviNix.SmartAnnotation.Models
{
    public interface IElementType
    {
        string Title { get; }
        string Name { get; }
        string TypeName { get; }
        string FamilyName { get; }
        long Id { get; }
        string CategoryName { get; }
        string GroupName { get; }
        BuiltInCategory Category { get; }
        bool IsLinked { get; }
    }
}
