// Stand-in for Revit's Autodesk.Revit.DB.ElementMulticategoryFilter: passes elements of any of the categories.
namespace Autodesk.Revit.DB
{
    public class ElementMulticategoryFilter : ElementFilter
    {
        private readonly HashSet<ElementId> _categoryIds;
        private readonly bool _inverted;
        public ElementMulticategoryFilter(ICollection<BuiltInCategory> categories, bool inverted = false)
        {
            _categoryIds = new HashSet<ElementId>(categories.Select(c => new ElementId(c)));
            _inverted = inverted;
        }
        public ElementMulticategoryFilter(ICollection<ElementId> categoryIds, bool inverted = false)
        {
            _categoryIds = new HashSet<ElementId>(categoryIds);
            _inverted = inverted;
        }
        public override bool PassesFilter(Element element) => (element.Category != null && _categoryIds.Contains(element.Category.Id)) != _inverted;
    }
}
