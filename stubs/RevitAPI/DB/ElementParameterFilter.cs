// Stand-in for Revit's Autodesk.Revit.DB.ElementParameterFilter: passes elements that pass its rules.
namespace Autodesk.Revit.DB
{
    public class ElementParameterFilter : ElementFilter
    {
        private readonly IList<FilterRule> _rules;
        private readonly bool _inverted;
        public ElementParameterFilter(FilterRule rule, bool inverted = false) : this(new List<FilterRule> { rule }, inverted) { }
        public ElementParameterFilter(IList<FilterRule> rules, bool inverted = false)
        {
            _rules = rules;
            _inverted = inverted;
        }
        public override bool PassesFilter(Element element) => _rules.All(r => r.Passes(element)) != _inverted;
    }
}
