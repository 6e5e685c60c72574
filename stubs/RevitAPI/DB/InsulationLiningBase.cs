// Stand-in for Revit's Autodesk.Revit.DB.InsulationLiningBase: insulation or lining on a duct or pipe.
namespace Autodesk.Revit.DB
{
    public class InsulationLiningBase : Element
    {
        public ElementId HostElementId { get; set; } = ElementId.InvalidElementId;
        public double Thickness { get; set; }

        public static ICollection<ElementId> GetInsulationIds(Document document, ElementId hostElementId)
        {
            if (document.GetElement(hostElementId) == null)
                throw new Exceptions.ArgumentException("The element is not in the document.");
            return document.Elements.OfType<InsulationLiningBase>().Where(e => e.HostElementId == hostElementId && !(e is Autodesk.Revit.DB.Mechanical.DuctLining)).Select(e => e.Id).ToList();
        }

        public static ICollection<ElementId> GetLiningIds(Document document, ElementId hostElementId) =>
            document.Elements.OfType<Autodesk.Revit.DB.Mechanical.DuctLining>().Where(e => e.HostElementId == hostElementId).Select(e => e.Id).ToList<ElementId>();
    }
}
