// Stand-in for Revit's Autodesk.Revit.DB.Plumbing.Pipe: a pipe.
namespace Autodesk.Revit.DB.Plumbing
{
    public class Pipe : Autodesk.Revit.DB.MEPCurve
    {
    }
}
