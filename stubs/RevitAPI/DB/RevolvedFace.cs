// Stand-in for Revit's Autodesk.Revit.DB.RevolvedFace: a face of revolution.
namespace Autodesk.Revit.DB
{
    public class RevolvedFace : Face
    {
        public XYZ Axis { get; set; } = XYZ.BasisZ;
        public XYZ Origin { get; set; } = XYZ.Zero;
    }
}
