// Stand-in for Revit's Autodesk.Revit.DB.LogicalOrFilter: passes elements that pass either filter.
namespace Autodesk.Revit.DB
{
    public class LogicalOrFilter : ElementFilter
    {
        private readonly IList<ElementFilter> _filters;
        public LogicalOrFilter(ElementFilter filter1, ElementFilter filter2) : this(new List<ElementFilter> { filter1, filter2 }) { }
        public LogicalOrFilter(IList<ElementFilter> filters)
        {
            _filters = filters;
        }
        public override bool PassesFilter(Element element) => _filters.Any(f => f.PassesFilter(element));
    }
}
