// Stand-in for Revit's Autodesk.Revit.DB.Architecture.Room: a room.
namespace Autodesk.Revit.DB.Architecture
{
    public class Room : Autodesk.Revit.DB.SpatialElement
    {
        /// <summary>A point is in the room when it lies in its bounding box (the stand-in keeps no volume).</summary>
        public bool IsPointInRoom(Autodesk.Revit.DB.XYZ point) =>
            BoundingBox != null && new Autodesk.Revit.DB.Outline(BoundingBox.Min, BoundingBox.Max).Contains(point, 1e-9);
    }
}
