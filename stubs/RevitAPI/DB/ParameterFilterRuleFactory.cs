// Stand-in for Revit's Autodesk.Revit.DB.ParameterFilterRuleFactory: makes filter rules.
namespace Autodesk.Revit.DB
{
    public static class ParameterFilterRuleFactory
    {
        public static FilterRule CreateEqualsRule(ElementId parameter, ElementId value) => new FilterElementIdRule(new ParameterValueProvider(parameter), new FilterNumericEquals(), value);
    }
}
