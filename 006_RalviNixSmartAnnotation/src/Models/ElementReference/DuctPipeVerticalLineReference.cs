/*
 * Point reference for vertical duct and pipe centre lines; Equals uses the same
 * stable-representation comparison as the line variant, so references differing only by the marker
 * IsReferenceEqual strips still compare equal.
 */
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Models.ElementReference;

/// <summary>
/// Represents a vertical center line of duct and pipe reference.
/// </summary>
internal class DuctPipeVerticalLineReference : PointReference
{
    public override bool Equals(Reference other)
    {
        return DuctPipeCenterLineRefBase.IsReferenceEqual(Reference, Element.Document, other);
    }

    public DuctPipeVerticalLineReference(Element element, Reference reference) : base(element, reference)
    {
    }

    public DuctPipeVerticalLineReference(Element element, Reference reference, RevitLinkInstance revitLinkInstance) : base(element, reference, revitLinkInstance)
    {
    }
}
