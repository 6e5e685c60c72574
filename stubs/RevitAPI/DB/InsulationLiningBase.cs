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
            return document.Elements.OfType<InsulationLiningBase>().Where(i => i.HostElementId == elementId).Where(i => !(i is Mechanical.DuctLining)).Select(i => i.Id).ToList();
        }
        public double Thickness { get; set; }
        public static ICollection<ElementId> GetLiningIds(Document document, ElementId hostElementId) =>
            document.Elements.OfType<Autodesk.Revit.DB.Mechanical.DuctLining>().Where(e => e.HostElementId == hostElementId).Select(e => e.Id).ToList<ElementId>();
    }
}
