/*
 * Pairs an element with its LinkElementId. The shorter constructors build that id from the
 * element's own id, either with a link instance id or as a local id.
 */
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Models;

public class LinkElement
{
    public LinkElement(Element element, LinkElementId id)
    {
        Element = element;
        Id = id;
    }

    public LinkElement(Element element, ElementId linkInstanceId) : this(element,
        new LinkElementId(linkInstanceId, element.Id))
    {
    }

    public LinkElement(Element element) : this(element, new LinkElementId(element.Id))
    {
    }

    // Host element
    public Element Element { get; }

    public LinkElementId Id { get; }
}
