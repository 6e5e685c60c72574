// Stand-in for Revit's Autodesk.Revit.DB.Plumbing.PipeInsulation: insulation on a pipe.
namespace Autodesk.Revit.DB.Plumbing
{
    public class PipeInsulation : Autodesk.Revit.DB.InsulationLiningBase
    {
    }
}
