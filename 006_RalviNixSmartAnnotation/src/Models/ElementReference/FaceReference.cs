/*
 * Holds one face reference for dimensioning: the Revit Reference, its stable string form, and the
 * geometry that callers fill in through setters (direction, origin, point list and above/below
 * side). The constructor uses host handling or link handling depending on whether a link instance
 * is passed. ConvertToLinkReference can later rewrap a host reference for a link and move its
 * geometry with the link's total transform.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalviNix.SmartAnnotation.Models.ElementReference
{
    internal class FaceReference : IFaceReference
    {
        public Element Element { get; }
        public Reference Reference { get; private set; }
        /// <summary>
        /// Stable representation string of Reference. It is produced against the element's
        /// document, or against the document that owns the link instance.
        /// </summary>
        public string Guid { get; private set; }
        public ElementReferenceType Type { get; set; }
        public XYZ Direction { get; set; }
        public IList<XYZ> Points { get; set; }
        public FaceType FaceType { get; set; }
        public XYZ Origin { get; set; }
        
        public FaceReference(Element element, Reference reference, RevitLinkInstance revitLinkInstance = null)
        {
            this.Element = element;
            if (revitLinkInstance is null)
            {
                this.InitializeFromProject(reference, element);
            }
            else
            {
                this.InitializeFromLink(reference, revitLinkInstance);
            }
        }

        private void InitializeFromProject(Reference reference, Element element)
        {
            this.Reference = reference;
            this.Guid = reference.ConvertToStableRepresentation(element.Document);
        }

        private void InitializeFromLink(Reference reference, RevitLinkInstance linkInstance)
        {
            // A reference that does not yet point into a link is wrapped with CreateLinkReference.
            // One that already does is kept as it is.
            if (reference.LinkedElementId == ElementId.InvalidElementId)
                this.Reference = reference.CreateLinkReference(linkInstance);
            else
                this.Reference = reference;
            this.Guid = this.Reference.ConvertToStableRepresentation(linkInstance.Document);
        }

        public virtual bool Equals(Reference other)
        {
            // A null argument gives false.
            return other?.EqualTo(this.Reference) ?? false;
        }

        /// <summary>
        /// Returns early when the reference already points into a link, so a second call never
        /// transforms the geometry twice. Points must be non-null here, because Select throws on
        /// null.
        /// </summary>
        public void ConvertToLinkReference(RevitLinkInstance revitLinkInstance)
        {
            if (this.Reference.LinkedElementId != ElementId.InvalidElementId)
                return;
            this.InitializeFromLink(this.Reference, revitLinkInstance);
            var linkedTransform = revitLinkInstance.GetTotalTransform();
            this.Direction = linkedTransform.OfVector(this.Direction);
            this.Origin = linkedTransform.OfPoint(this.Origin);
            this.Points = this.Points.Select(x => linkedTransform.OfPoint(x)).ToList();
        }
    }
}
