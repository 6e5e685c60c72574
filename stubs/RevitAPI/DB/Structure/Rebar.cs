// Stand-in for Revit's Autodesk.Revit.DB.Structure.Rebar: a rebar set.
namespace Autodesk.Revit.DB.Structure
{
    public class Rebar : Autodesk.Revit.DB.Element
    {
    }
}
