using Autodesk.Revit.DB;
using Numerics;

namespace ExportProperties
{
    /// <summary>
    /// An MEP space of the model (Laminar) or of a linked model (Turbulent).
    /// </summary>
    internal class SpaceInfo
    {
        public SpaceInfo(Element space, FlowRegime spaceType)
        {
            Space = space;
            SpaceType = spaceType;
        }

        public Element Space { get; }
        public FlowRegime SpaceType { get; }

        public bool Contains(XYZ point) => RoomInfo.Contains(Space, point);
    }
}
