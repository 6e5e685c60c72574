// Stand-in for Revit's Autodesk.Revit.DB.ElementMulticlassFilter: passes elements of any of the classes.
namespace Autodesk.Revit.DB
{
    public class ElementMulticlassFilter : ElementFilter
    {
        private readonly IList<Type> _types;
        private readonly bool _inverted;
        public ElementMulticlassFilter(IList<Type> types, bool inverted = false)
        {
            _types = types;
            _inverted = inverted;
        }
        public override bool PassesFilter(Element element) => _types.Any(t => t.IsInstanceOfType(element)) != _inverted;
    }
}
