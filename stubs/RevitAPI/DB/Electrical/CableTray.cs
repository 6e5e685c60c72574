// Stand-in for Revit's Autodesk.Revit.DB.Electrical.CableTray: a cable tray.
namespace Autodesk.Revit.DB.Electrical
{
    public class CableTray : Autodesk.Revit.DB.MEPCurve
    {
    }
}
