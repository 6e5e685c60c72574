// Stand-in for Revit's Autodesk.Revit.DB.Mechanical.DuctInsulation: insulation on a duct.
namespace Autodesk.Revit.DB.Mechanical
{
    public class DuctInsulation : Autodesk.Revit.DB.InsulationLiningBase
    {
    }
}
