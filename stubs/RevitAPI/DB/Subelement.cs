// Stand-in for Revit's Autodesk.Revit.DB.Subelement: a part of an element that can be referenced on its own.
namespace Autodesk.Revit.DB
{
    public class Subelement
    {
        public Subelement(Element element, Reference reference)
        {
            Element = element;
            Reference = reference;
        }
        public Element Element { get; }
        public Reference Reference { get; }
        public Reference GetReference() => Reference;
    }
}
