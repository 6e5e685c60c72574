// Stand-in for Revit's Autodesk.Revit.DB.Plumbing.FlexPipe: a flexible pipe through points.
namespace Autodesk.Revit.DB.Plumbing
{
    public class FlexPipe : Autodesk.Revit.DB.MEPCurve
    {
        public IList<Autodesk.Revit.DB.XYZ> Points { get; set; } = new List<Autodesk.Revit.DB.XYZ>();
    }
}
