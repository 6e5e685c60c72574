// Stand-in for Revit's Autodesk.Revit.DB.ImageExportOptions: settings of an image export.
namespace Autodesk.Revit.DB
{
    public class ImageExportOptions
    {
        public string FilePath { get; set; }
        public ImageFileType HLRandWFViewsFileType { get; set; }
        public ImageFileType ShadowViewsFileType { get; set; }
        public ExportRange ExportRange { get; set; }
        public int PixelSize { get; set; }
        public ZoomFitType ZoomType { get; set; }
        public FitDirectionType FitDirection { get; set; }
        public ImageResolution ImageResolution { get; set; }
        public bool ShouldCreateWebSite { get; set; }
        public IList<ElementId> GetViewsAndSheets() => new List<ElementId>();
    }
}
