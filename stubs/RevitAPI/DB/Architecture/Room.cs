// Stand-in for Revit's Autodesk.Revit.DB.Architecture.Room: a room.
namespace Autodesk.Revit.DB.Architecture
{
    public class Room : Autodesk.Revit.DB.SpatialElement
    {
    }
}
