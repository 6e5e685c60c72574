// Stand-in for Revit's Autodesk.Revit.DB.ElementCategoryFilter: elements of one category.
namespace Autodesk.Revit.DB
{
    public class ElementCategoryFilter : ElementFilter
    {
        private readonly BuiltInCategory _category;

        public ElementCategoryFilter(BuiltInCategory category)
        {
            _category = category;
        }

        public override bool PassesFilter(Element element) => element.Category?.BuiltInCategory == _category;
    }
}
