// Stand-in for Revit's Autodesk.Revit.DB.SpatialElementTag: a room, space or area tag.
namespace Autodesk.Revit.DB
{
    public class SpatialElementTag : Element
    {
        public XYZ TagHeadPosition { get; set; } = XYZ.Zero;
        public bool HasLeader { get; set; }
        public XYZ LeaderEnd { get; set; } = XYZ.Zero;
        public XYZ LeaderElbow { get; set; } = XYZ.Zero;
        public SpatialElementTagOrientation TagOrientation { get; set; }
        public bool IsOrphaned { get; set; }

        public double RotationAngle { get; set; }
        public View View => Document?.GetElement(OwnerViewId) as View;
        public string TagText { get; set; } = string.Empty;
        public bool HasElbow { get; set; }
    }
}
