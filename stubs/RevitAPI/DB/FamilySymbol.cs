// Stand-in for Revit's Autodesk.Revit.DB.FamilySymbol: a type of a loaded family.
namespace Autodesk.Revit.DB
{
    public class FamilySymbol : ElementType
    {
        public Family Family { get; set; }
        public bool IsActive { get; set; }

        public void Activate() => IsActive = true;
    }
}
