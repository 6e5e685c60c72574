// Stand-in for Revit's Autodesk.Revit.DB.Mechanical.FlexDuct: a flexible duct through points.
namespace Autodesk.Revit.DB.Mechanical
{
    public class FlexDuct : Autodesk.Revit.DB.MEPCurve
    {
        public IList<Autodesk.Revit.DB.XYZ> Points { get; set; } = new List<Autodesk.Revit.DB.XYZ>();
    }
}
