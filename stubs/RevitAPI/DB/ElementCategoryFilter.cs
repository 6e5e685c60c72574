// Stand-in for Revit's Autodesk.Revit.DB.ElementCategoryFilter: passes elements of a category.
namespace Autodesk.Revit.DB
{
    public class ElementCategoryFilter : ElementFilter
    {
        private readonly ElementId _categoryId;
        private readonly bool _inverted;
        public ElementCategoryFilter(BuiltInCategory category, bool inverted = false) : this(new ElementId(category), inverted) { }
        public ElementCategoryFilter(ElementId categoryId, bool inverted = false)
        {
            _categoryId = categoryId;
            _inverted = inverted;
        }
        public override bool PassesFilter(Element element) => (element.Category?.Id == _categoryId) != _inverted;
    }
}
