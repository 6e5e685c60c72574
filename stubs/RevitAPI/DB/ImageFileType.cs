// Stand-in for Revit's Autodesk.Revit.DB.ImageFileType.
namespace Autodesk.Revit.DB
{
    public enum ImageFileType
    {
        BMP = 0,
        JPEGLossless = 1,
        PNG = 4,
    }
}
