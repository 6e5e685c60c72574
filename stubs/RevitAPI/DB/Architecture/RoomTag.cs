// Stand-in for Revit's Autodesk.Revit.DB.Architecture.RoomTag: a room tag.
namespace Autodesk.Revit.DB.Architecture
{
    public class RoomTag : Autodesk.Revit.DB.SpatialElementTag
    {
        public Autodesk.Revit.DB.LinkElementId TaggedRoomId { get; set; }
    }
}
