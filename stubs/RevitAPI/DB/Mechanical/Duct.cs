// Stand-in for Revit's Autodesk.Revit.DB.Mechanical.Duct: a duct.
namespace Autodesk.Revit.DB.Mechanical
{
    public class Duct : Autodesk.Revit.DB.MEPCurve
    {
    }
}
