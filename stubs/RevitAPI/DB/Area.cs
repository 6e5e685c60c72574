// Stand-in for Revit's Autodesk.Revit.DB.Area: an area.
namespace Autodesk.Revit.DB
{
    public class Area : SpatialElement
    {

    }
}
