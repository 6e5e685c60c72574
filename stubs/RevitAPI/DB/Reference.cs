// Stand-in for Revit's Autodesk.Revit.DB.Reference: names an element (or a link's element, or a point of one) by id.
namespace Autodesk.Revit.DB
{
    public class Reference
    {
        public Reference(Element element)
        {
            ElementId = element?.Id ?? ElementId.InvalidElementId;
        }

        public ElementId ElementId { get; set; }
        public ElementId LinkedElementId { get; set; } = ElementId.InvalidElementId;
        public XYZ GlobalPoint { get; set; }
        public UV UVPoint { get; set; }

        /// <summary>"id" or "linkInstanceId:RVTLINK/linkedId", plus ":n" for a sub-reference.</summary>
        public string StableRepresentation { get; set; }

        /// <summary>
        /// Revit builds this string from unique ids, but this stub uses numeric ids, so element 5
        /// with linked element 7 gives "5:0:RVTLINK/7".
        /// </summary>
        public string ConvertToStableRepresentation(Document document) =>
            StableRepresentation ?? (LinkedElementId != ElementId.InvalidElementId
                ? $"{ElementId.Value}:0:RVTLINK/{LinkedElementId.Value}"
                : ElementId.Value.ToString());

        public static Reference ParseFromStableRepresentation(Document document, string representation)
        {
            var parts = representation.Split(':');
            var id = long.TryParse(parts[0], out var value) ? new ElementId(value) : document.GetElement(parts[0])?.Id ?? ElementId.InvalidElementId;
            var reference = new Reference(null) { ElementId = id, StableRepresentation = representation };
            var link = representation.IndexOf("RVTLINK/", StringComparison.Ordinal);
            if (link >= 0)
                reference.LinkedElementId = new ElementId(long.Parse(representation.Substring(link + 8).Split(':')[0]));
            return reference;
        }

        public Reference CreateLinkReference(RevitLinkInstance linkInstance) =>
            new Reference(null) { ElementId = linkInstance.Id, LinkedElementId = ElementId, GlobalPoint = GlobalPoint };

        public bool EqualTo(Reference other) => other != null && other.ElementId == ElementId
            && other.LinkedElementId == LinkedElementId && other.StableRepresentation == StableRepresentation;
    }
}
