// Stand-in for Revit's Autodesk.Revit.DB.ViewFamilyType: the type a new view is made of.
namespace Autodesk.Revit.DB
{
    public class ViewFamilyType : ElementType
    {
        public ViewFamily ViewFamily { get; set; }
    }
}
