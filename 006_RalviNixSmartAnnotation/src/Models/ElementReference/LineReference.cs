/*
 * Holds one line-shaped dimension reference: the Revit reference, its stable string, and the
 * line's direction, origin and points. When a link instance is involved, both the constructor and
 * ConvertToLinkReference go through InitializeFromLink. In that case the stored reference and its
 * stable string describe the link-wrapped form.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace RalviNix.SmartAnnotation.Models.ElementReference
{
    internal class LineReference : ILineReference
    {
        public Element Element { get; }

        public Reference Reference { get; private set; }

        /// <summary>
        /// Holds the stable representation of Reference and is recomputed whenever Reference is
        /// replaced.
        /// </summary>
        public string Guid { get; private set; }

        public ElementReferenceType Type { get; set; }

        public XYZ Direction { get; set; }

        public XYZ Origin { get; set; }

        public IList<XYZ> Points { get; set; }

        public LineReference(Element element, Reference reference, RevitLinkInstance revitLinkInstance = null)
        {
            Element = element;
            if (revitLinkInstance == null)
            {
                InitializeFromProject(reference, element);
            }
            else
            {
                InitializeFromLink(reference, revitLinkInstance);
            }
        }

        private void InitializeFromProject(Reference reference, Element element)
        {
            Reference = reference;
            Guid = reference.ConvertToStableRepresentation(element.Document);
        }

        private void InitializeFromLink(Reference reference, RevitLinkInstance linkInstance)
        {
            // A reference that already points into a link is kept as it is. Otherwise
            // CreateLinkReference wraps it for the given link instance, and the string is taken in
            // that instance's document.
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
            // Returns early for references that already point into a link, so a converted
            // reference is not transformed again. Points must be set before this call.
            if (Reference.LinkedElementId != ElementId.InvalidElementId) return;

            InitializeFromLink(Reference, revitLinkInstance);
            // Direction is mapped as a vector, with no translation. Origin and Points are mapped
            // as points through the link's total transform.
            Transform linkedTransform = revitLinkInstance.GetTotalTransform();
            Direction = linkedTransform.OfVector(Direction);
            Origin = linkedTransform.OfPoint(Origin);
            Points = Points.Select(x => linkedTransform.OfPoint(x)).ToList();
        }
    }
}
