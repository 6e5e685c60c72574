// Stand-in for Revit's Autodesk.Revit.DB.Mechanical.Duct: a duct segment.
namespace Autodesk.Revit.DB.Mechanical
{
    public class Duct : Autodesk.Revit.DB.MEPCurve
    {
        public Duct()
        {
            Category = new Category(BuiltInCategory.OST_DuctCurves);
        }
    }
}
