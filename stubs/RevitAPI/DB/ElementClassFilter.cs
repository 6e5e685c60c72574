// Stand-in for Revit's Autodesk.Revit.DB.ElementClassFilter: passes elements of a class.
namespace Autodesk.Revit.DB
{
    public class ElementClassFilter : ElementFilter
    {
        private readonly Type _type;
        private readonly bool _inverted;
        public ElementClassFilter(Type type, bool inverted = false)
        {
            _type = type;
            _inverted = inverted;
        }
        public override bool PassesFilter(Element element) => _type.IsInstanceOfType(element) != _inverted;
    }
}
