// Stand-in for Revit's Autodesk.Revit.DB.InsulationLiningBase: insulation or lining of a host element.
namespace Autodesk.Revit.DB
{
    public class InsulationLiningBase : Element
    {
        public ElementId HostElementId { get; set; } = ElementId.InvalidElementId;

        public static ICollection<ElementId> GetInsulationIds(Document document, ElementId elementId)
        {
            if (document.GetElement(elementId) == null)
                throw new Exceptions.ArgumentException("The element is not in the document.");
            return document.Elements.OfType<InsulationLiningBase>().Where(i => i.HostElementId == elementId).Select(i => i.Id).ToList();
        }
    }
}
