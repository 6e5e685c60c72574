using Autodesk.Revit.DB;
using Numerics;

namespace ExportProperties
{
    /// <summary>
    /// A room of the model (Laminar) or of a linked model (Turbulent).
    /// </summary>
    internal class RoomInfo
    {
        public RoomInfo(Element room, FlowRegime roomType)
        {
            Room = room;
            RoomType = roomType;
        }

        public Element Room { get; }
        public FlowRegime RoomType { get; }

        /// <summary>
        /// Whether a point lies in the room's bounding box.
        /// </summary>
        public bool Contains(XYZ point) => Contains(Room, point);

        internal static bool Contains(Element area, XYZ point)
        {
            var box = area.get_BoundingBox(null);
            return box != null && point != null
                   && point.X >= box.Min.X && point.X <= box.Max.X
                   && point.Y >= box.Min.Y && point.Y <= box.Max.Y
                   && point.Z >= box.Min.Z && point.Z <= box.Max.Z;
        }
    }
}
