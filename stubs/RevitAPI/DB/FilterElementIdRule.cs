// Stand-in for Revit's Autodesk.Revit.DB.FilterElementIdRule: passes elements whose id parameter compares to a value.
namespace Autodesk.Revit.DB
{
    public class FilterElementIdRule : FilterRule
    {
        private readonly ParameterValueProvider _provider;
        private readonly FilterNumericRuleEvaluator _evaluator;
        private readonly ElementId _ruleValue;
        public FilterElementIdRule(ParameterValueProvider valueProvider, FilterNumericRuleEvaluator evaluator, ElementId ruleValue)
        {
            _provider = valueProvider;
            _evaluator = evaluator;
            _ruleValue = ruleValue;
        }
        public override bool Passes(Element element) => _evaluator.Evaluate(_provider.GetElementIdValue(element).Value, _ruleValue.Value);
    }
}
