// Stand-in for Revit's Autodesk.Revit.DB.Family: a loaded family and its types.
namespace Autodesk.Revit.DB
{
    public class Family : Element
    {
        public Category FamilyCategory { get; set; }
        public List<ElementId> SymbolIds { get; } = new List<ElementId>();

        public ISet<ElementId> GetFamilySymbolIds() => new HashSet<ElementId>(SymbolIds);
    }
}
