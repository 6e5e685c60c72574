using RalviNix.SmartAnnotation.Extensions;
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Models.ElementReference;

/// <summary>
/// Model class representing a reference to an Element.
/// This class is specifically tailored for handling references to an Element within Revit.
/// </summary>
internal class ElementReference : IPointReference
{
    /// <summary>
    /// Gets the element associated with the reference.
    /// </summary>
    public Element Element { get; }
   
    /// <summary>
    /// Gets or sets the Revit reference object associated with the linear element reference.
    /// </summary>
    /// <value>
    /// The {<see cref="Autodesk.Revit.DB.Reference"/>} object representing the linear element reference.
    /// </value>
    public Reference Reference { get; private set; }

    /// <summary>
    /// Gets or sets the hash code (GUID) for the <see cref="ILineReference"/> which is unique for the element reference.
    /// </summary>
    public string Guid { get; private set; }
    
    /// <summary>
    /// Gets the type of the design element reference.
    /// </summary>
    public ElementReferenceType Type => ElementReferenceType.Element;

    /// <summary>
    /// Gets or sets the origin of the bounding box of the element in model space.
    /// </summary>
    public XYZ Origin { get; private set; }
    
    /// <summary>
    /// Without a link instance the reference is taken as a host-document reference.
    /// </summary>
    public ElementReference(Reference reference, Element element, RevitLinkInstance? revitLinkInstance = null)
    {
        Element = element;
        if (revitLinkInstance == null)
        {
            InitializeFromProject(reference, element);
            return;
        }
        
        InitializeFromLink(reference, element, revitLinkInstance);
    }
    
    private void InitializeFromProject(Reference reference, Element element)
    {
        Reference = reference;
        // Elements with no location point sit at the model origin.
        Origin = element.GetElementLocationPoint() ?? XYZ.Zero;
        Guid = reference.ConvertToStableRepresentation(element.Document);
    }
    
    private void InitializeFromLink(Reference reference, Element element, RevitLinkInstance linkInstance)
    {
        // A reference that is not yet a link reference is wrapped for the link; one that already
        // is gets reused.
        Reference = reference.LinkedElementId == ElementId.InvalidElementId
            ? reference.CreateLinkReference(linkInstance)
            : reference;
            
        var point = element.GetElementLocationPoint();
        // The location is moved into host coordinates so it can be compared with host geometry.
        Origin = point == null ? XYZ.Zero : linkInstance.GetTotalTransform().OfPoint(point);
        // The key is built against the link document, so the same element gives a different Guid
        // from host and link.
        Guid = Reference.ConvertToStableRepresentation(linkInstance.Document);
    }
    
    public bool Equals(Reference? other)
    {
        return other?.EqualTo(Reference) ?? false;
    }

    /// <summary>
    /// Does nothing if the reference already points into a link, so a second call cannot wrap it
    /// twice.
    /// </summary>
    public void ConvertToLinkReference(RevitLinkInstance revitLinkInstance)
    {
        if (Reference.LinkedElementId != ElementId.InvalidElementId) return;
        InitializeFromLink(Reference, Element, revitLinkInstance);
    }
}
