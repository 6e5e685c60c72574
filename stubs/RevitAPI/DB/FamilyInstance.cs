// Stand-in for Revit's Autodesk.Revit.DB.FamilyInstance: a placed family type.
namespace Autodesk.Revit.DB
{
    public class FamilyInstance : Element
    {
        public FamilyInstance()
        {
            MEPModel = new MEPModel(this);
        }

        public FamilySymbol Symbol { get; set; }
        public MEPModel MEPModel { get; set; }
        public View OwnerView { get; set; }
    }
}
