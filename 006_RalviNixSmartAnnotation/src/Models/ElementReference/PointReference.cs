/*
 * Holds one point-shaped dimension reference: the Revit reference, its stable string and a single
 * origin. It follows the same pattern as LineReference. A project reference is wrapped for a link
 * either at construction or later through ConvertToLinkReference.
 */
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Models.ElementReference
{
    internal class PointReference : IPointReference
    {
        public Element Element { get; }

        public Reference Reference { get; private set; }

        public string Guid { get; private set; }

        public ElementReferenceType Type { get; set; }

        public XYZ Origin { get; set; }

        public PointReference(Element element, Reference reference, RevitLinkInstance revitLinkInstance = null)
        {
            Element = element;
            if (revitLinkInstance == null)
            {
                InitializeFromProject(reference, element);
            }
            else
            {
                InitializeFromLink(reference, element, revitLinkInstance);
            }
        }

        private void InitializeFromProject(Reference reference, Element element)
        {
            Reference = reference;
            Guid = reference.ConvertToStableRepresentation(element.Document);
        }

        private void InitializeFromLink(Reference reference, Element element, RevitLinkInstance linkInstance)
        {
            // References that already point into a link are kept; others are wrapped with
            // CreateLinkReference. The stable string is then taken in the link instance's
            // document.
            if (reference.LinkedElementId == ElementId.InvalidElementId)
                Reference = reference.CreateLinkReference(linkInstance);
            else
                Reference = reference;
            Guid = Reference.ConvertToStableRepresentation(linkInstance.Document);
        }
        
        public virtual bool Equals(Reference other)
        {
            // A null other gives false.
            return other?.EqualTo(Reference) ?? false;
        }

        public void ConvertToLinkReference(RevitLinkInstance revitLinkInstance)
        {
            // Already-linked references return early, so Origin is moved into host coordinates by
            // the link's total transform only once.
            if (Reference.LinkedElementId != ElementId.InvalidElementId) return;

            InitializeFromLink(Reference, Element, revitLinkInstance);
            Transform linkedTransform = revitLinkInstance.GetTotalTransform();
            Origin = linkedTransform.OfPoint(Origin);
        }
    }
}
