// Stand-in for Revit's Autodesk.Revit.DB.ViewCropRegionShapeManager: the crop shape of a view: the crop box outline.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Returns one rectangle built from the crop box corners and always reports Split as false,
    /// where Revit gives the view's real crop shape, which may be non-rectangular or split.
    /// </summary>
    public class ViewCropRegionShapeManager
    {
        private readonly View _view;
        public ViewCropRegionShapeManager(View view)
        {
            _view = view;
        }
        public bool Split => false;
        public IList<CurveLoop> GetCropShape()
        {
            var box = _view.CropBox;
            var t = box.Transform;
            var corners = new[] { new XYZ(box.Min.X, box.Min.Y, box.Min.Z), new XYZ(box.Max.X, box.Min.Y, box.Min.Z), new XYZ(box.Max.X, box.Max.Y, box.Min.Z), new XYZ(box.Min.X, box.Max.Y, box.Min.Z) }.Select(t.OfPoint).ToList();
            var loop = new CurveLoop();
            for (var i = 0; i < 4; i++)
                loop.Append(Line.CreateBound(corners[i], corners[(i + 1) % 4]));
            return new List<CurveLoop> { loop };
        }

        public double TopAnnotationCropOffset { get; set; }
        public double BottomAnnotationCropOffset { get; set; }
        public double LeftAnnotationCropOffset { get; set; }
        public double RightAnnotationCropOffset { get; set; }
    }
}
