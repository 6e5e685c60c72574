// Stand-in for Revit's Autodesk.Revit.DB.FilterNumericRuleEvaluator: how numbers are compared.
namespace Autodesk.Revit.DB
{
    public abstract class FilterNumericRuleEvaluator
    {
        public abstract bool Evaluate(long value, long ruleValue);
    }
}
