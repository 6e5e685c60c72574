// Stand-in for Revit's Autodesk.Revit.DB.PlanarFace.
namespace Autodesk.Revit.DB
{
    public class PlanarFace : Face
    {
        public XYZ Origin { get; set; } = XYZ.Zero;
        public XYZ FaceNormal { get; set; } = XYZ.BasisZ;
        public XYZ XVector { get; set; } = XYZ.BasisX;
        public XYZ YVector { get; set; } = XYZ.BasisY;
    }
}
