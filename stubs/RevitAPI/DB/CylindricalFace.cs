// Stand-in for Revit's Autodesk.Revit.DB.CylindricalFace: a cylindrical face.
namespace Autodesk.Revit.DB
{
    public class CylindricalFace : Face
    {
        public XYZ Axis { get; set; } = XYZ.BasisZ;
        public XYZ Origin { get; set; } = XYZ.Zero;
    }
}
