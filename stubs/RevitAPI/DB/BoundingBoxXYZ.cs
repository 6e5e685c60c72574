// Stand-in for Revit's Autodesk.Revit.DB.BoundingBoxXYZ: a box given by Min and Max.
namespace Autodesk.Revit.DB
{
    public class BoundingBoxXYZ
    {
        public XYZ Min { get; set; } = XYZ.Zero;
        public XYZ Max { get; set; } = XYZ.Zero;
        public Transform Transform { get; set; } = Transform.Identity;
        public bool Enabled { get; set; } = true;
    }
}
