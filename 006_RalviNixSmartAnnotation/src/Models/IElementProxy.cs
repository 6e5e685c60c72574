/*
 * Exposes an Element with its id, category and type id, plus a settable Pinned flag.
 */
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Models
{
    internal interface IElementProxy
    {
        Element Element { get; }

        ElementId Id { get; }

        Category Category { get; }

        ElementId GetTypeId();

        bool Pinned { get; set; }
    }
}
