// Stand-in for Revit's Autodesk.Revit.DB.FilterNumericEquals: numbers equal.
namespace Autodesk.Revit.DB
{
    public class FilterNumericEquals : FilterNumericRuleEvaluator
    {
        public override bool Evaluate(long value, long ruleValue) => value == ruleValue;
    }
}
