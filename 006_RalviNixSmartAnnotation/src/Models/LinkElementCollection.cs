/*
 * Keeps link elements in insertion order for enumeration, and keeps a separate set of their ids,
 * compared with LinkElementIdComparer, for fast Contains checks.
 */
using System.Collections;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;

namespace RalviNix.SmartAnnotation.Models;

internal class LinkElementCollection : IEnumerable<LinkElement>
{
    private readonly List<LinkElement> _elements;
    private HashSet<LinkElementId> _ids;

    public LinkElementCollection()
    {
        _elements = new List<LinkElement>();
        _ids = new HashSet<LinkElementId>(new LinkElementIdComparer());
    }

    public bool Contains(LinkElement element)
    {
        return _ids.Contains(element.Id);
    }

    public bool Contains(LinkElementId id)
    {
        return _ids.Contains(id);
    }

    /// <summary>
    /// Add does not check for duplicates: a repeated id is listed again while the id set keeps a
    /// single entry, so enumeration can return more items than there are distinct ids.
    /// </summary>
    public void Add(LinkElement element)
    {
        _elements.Add(element);
        _ids.Add(element.Id);
    }

    public IEnumerator<LinkElement> GetEnumerator()
    {
        return _elements.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return _elements.GetEnumerator();
    }
}
