// Stand-in for Revit's Autodesk.Revit.DB.Mechanical.Space: an MEP space.
namespace Autodesk.Revit.DB.Mechanical
{
    public class Space : Autodesk.Revit.DB.SpatialElement
    {
    }
}
