// Stand-in for Revit's Autodesk.Revit.DB.LogicalAndFilter: passes elements that pass both filters.
namespace Autodesk.Revit.DB
{
    public class LogicalAndFilter : ElementFilter
    {
        private readonly IList<ElementFilter> _filters;
        public LogicalAndFilter(IList<ElementFilter> filters)
        {
            _filters = filters;
        }
        public override bool PassesFilter(Element element) => _filters.All(f => f.PassesFilter(element));
    }
}
