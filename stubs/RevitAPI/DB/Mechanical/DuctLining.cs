// Stand-in for Revit's Autodesk.Revit.DB.Mechanical.DuctLining: lining in a duct.
namespace Autodesk.Revit.DB.Mechanical
{
    public class DuctLining : Autodesk.Revit.DB.InsulationLiningBase
    {
    }
}
