/*
 * Base wrapper over a Revit Element. Id and Category are captured once at construction, while
 * Pinned, Location and the type id are read live from the wrapped element.
 */
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Models;

internal abstract class ElementProxy : IElementProxy
{
    private readonly Element _element;

    protected ElementProxy(Element element)
    {
        _element = element;
        Id = element.Id;
        Category = element.Category;
    }

    public Element Element => _element;

    public ElementId Id { get; private set; }

    public Category Category { get; private set; }

    public ElementId GetTypeId()
    {
        return _element.GetTypeId();
    }

    public virtual bool Pinned
    {
        get => _element.Pinned;
        // Setting Pinned changes the wrapped Revit element itself, not a copy.
        set => _element.Pinned = value;
    }

    public Location Location => _element.Location;
}
