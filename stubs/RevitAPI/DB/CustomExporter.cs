// Stand-in for Revit's Autodesk.Revit.DB.CustomExporter: walks the elements a view shows and hands their curves and texts to the context.
namespace Autodesk.Revit.DB
{
    public class CustomExporter : IDisposable
    {
        private readonly Document _document;
        private readonly IExportContext _context;
        public CustomExporter(Document document, IExportContext context)
        {
            _document = document;
            _context = context;
        }
        /// <summary>
        /// Set here but read nowhere in this stub, as are the two flags below, while in Revit these
        /// settings steer how the export runs.
        /// </summary>
        public bool ShouldStopOnError { get; set; } = true;
        public bool Export2DIncludingAnnotationObjects { get; set; }
        public bool IncludeGeometricObjects { get; set; }
        public void Export(View view)
        {
            if (!_context.Start())
                return;
            if (_context.OnViewBegin(new ViewNode(view.Id)) == RenderNodeAction.Proceed)
            {
                foreach (var element in new FilteredElementCollector(_document, view.Id).WhereElementIsNotElementType().ToElements())
                {
                    if (element.IsHidden(view))
                        continue;
                    if (_context.IsCanceled())
                        break;
                    var proceed = _context.OnElementBegin(element.Id) == RenderNodeAction.Proceed;
                    var context2D = _context as IExportContext2D;
                    if (context2D != null)
                        proceed = context2D.OnElementBegin2D(new ElementNode(_document, element.Id)) == RenderNodeAction.Proceed;
                    if (proceed)
                        ExportElement(element, view);
                    context2D?.OnElementEnd2D(new ElementNode(_document, element.Id));
                    _context.OnElementEnd(element.Id);
                }
            }
            _context.OnViewEnd(view.Id);
            _context.Finish();
        }
        
        /// <summary>
        /// Sends only the curves of the element's geometry and the text of text elements, while
        /// Revit also hands the context faces, meshes, instances and other nodes.
        /// </summary>
        private void ExportElement(Element element, View view)
        {
            var model = _context as IModelExportContext;
            var context2D = _context as IExportContext2D;
            void Curve(Curve curve)
            {
                if ((model?.OnCurve(new CurveNode(curve)) ?? context2D?.OnCurve(new CurveNode(curve))) != RenderNodeAction.Proceed)
                    return;
                if (curve is Line line)
                {
                    var segment = new LineSegment(line.GetEndPoint(0), line.GetEndPoint(1));
                    model?.OnLineSegment(segment);
                    context2D?.OnLineSegment(segment);
                }
                else
                {
                    var segments = new PolylineSegments(curve.Tessellate());
                    model?.OnPolylineSegments(segments);
                    context2D?.OnPolylineSegments(segments);
                }
            }
            foreach (var geometryObject in element.get_Geometry(new Options { View = view }) ?? Enumerable.Empty<GeometryObject>())
                if (geometryObject is Curve curve)
                    Curve(curve);
            if (element is TextElement text)
            {
                var node = new TextNode { Text = text.Text, Position = text.Coord, BaseDirection = text.BaseDirection, UpDirection = text.UpDirection, Width = text.Width, Height = text.Height };
                model?.OnText(node);
                context2D?.OnText(node);
            }
        }
        public void Dispose()
        {
        }
    }
}
