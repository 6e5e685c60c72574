// Stand-in for Revit's Autodesk.Revit.DB.Structure.Truss: a truss.
namespace Autodesk.Revit.DB.Structure
{
    public class Truss : Autodesk.Revit.DB.Element
    {
    }
}
