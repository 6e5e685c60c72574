// Stand-in for Revit's Autodesk.Revit.DB.Structure.RebarInSystem: rebar in an area or path reinforcement system.
namespace Autodesk.Revit.DB.Structure
{
    public class RebarInSystem : Autodesk.Revit.DB.Element
    {
    }
}
