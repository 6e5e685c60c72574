// Stand-in for Revit's Autodesk.Revit.DB.FilterRule: a test of a parameter value.
namespace Autodesk.Revit.DB
{
    public abstract class FilterRule
    {
        public abstract bool Passes(Element element);
    }
}
