// Stand-in for Revit's Autodesk.Revit.DB.FamilySymbol: a family type.
namespace Autodesk.Revit.DB
{
    public class FamilySymbol : ElementType
    {
        public Family Family { get; set; }
        public bool IsActive { get; set; }
        public void Activate() => IsActive = true;
    }
}
