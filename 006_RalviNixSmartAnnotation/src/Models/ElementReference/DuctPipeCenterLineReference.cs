/*
 * Line reference for duct and pipe centre lines whose Equals calls IsReferenceEqual, which accepts
 * identical references or ones whose stable representations match after a fixed marker is removed
 * from the other's.
 */
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Models.ElementReference;

/// <summary>
/// Represents a center line of a duct and pipe reference.
/// </summary>
internal class DuctPipeCenterLineReference : LineReference
{
    public override bool Equals(Reference other)
    {
        return DuctPipeCenterLineRefBase.IsReferenceEqual(Reference, Element.Document, other);
    }
    
    public DuctPipeCenterLineReference(Element element, Reference reference) : base(element, reference)
    {
    }

    public DuctPipeCenterLineReference(Element element, Reference reference, RevitLinkInstance revitLinkInstance) : base(element, reference, revitLinkInstance)
    {
    }
}
