// Stand-in for Revit's Autodesk.Revit.DB.Plumbing.PipeInsulation: insulation of a pipe.
namespace Autodesk.Revit.DB.Plumbing
{
    public class PipeInsulation : InsulationLiningBase
    {
        public PipeInsulation()
        {
            Category = new Category(BuiltInCategory.OST_PipeInsulations);
        }
    }
}
