// Stand-in for Revit's Autodesk.Revit.DB.Plumbing.Pipe: a pipe segment.
namespace Autodesk.Revit.DB.Plumbing
{
    public class Pipe : Autodesk.Revit.DB.MEPCurve
    {
        public Pipe()
        {
            Category = new Category(BuiltInCategory.OST_PipeCurves);
        }
    }
}
