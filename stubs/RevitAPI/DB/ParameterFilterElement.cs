// Stand-in for Revit's Autodesk.Revit.DB.ParameterFilterElement: a view filter by parameter rules.
namespace Autodesk.Revit.DB
{
    public class ParameterFilterElement : Element
    {
        public List<ElementId> CategoryIds { get; } = new List<ElementId>();
        public ICollection<ElementId> GetCategories() => CategoryIds;

        public ElementFilter ElementFilter { get; set; }
        public ElementFilter GetElementFilter() => ElementFilter;
    }
}
