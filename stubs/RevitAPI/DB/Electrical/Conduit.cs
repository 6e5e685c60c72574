// Stand-in for Revit's Autodesk.Revit.DB.Electrical.Conduit: a conduit.
namespace Autodesk.Revit.DB.Electrical
{
    public class Conduit : Autodesk.Revit.DB.MEPCurve
    {
    }
}
