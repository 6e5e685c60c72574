// Stand-in for Revit's Autodesk.Revit.DB.ImageExportOptions: settings of an image export.
namespace Autodesk.Revit.DB
{
    public class ImageExportOptions
    {
        public string FilePath { get; set; }
        public ImageFileType HLRandWFViewsFileType { get; set; }
        public ExportRange ExportRange { get; set; }
        public int PixelSize { get; set; }
    }
}
