/*
 * Decides which elements are visible in a view and serves their exported lines and texts. Init
 * must run first: it exports the selected elements with CustomContextExporter, adding the view's
 * loaded link instances when AvoidLinkElements is set. It then stores the result that every other
 * public member reads. IsVisible uses that result for ordinary model elements. For annotations,
 * spatial elements, assemblies, trusses, sections, or a skipped export, it falls back to the
 * element's bounding box in the view.
 */
using RalviNix.SmartAnnotation.Export;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Services;
using Autodesk.Revit.DB;
using Serilog;

namespace RalviNix.SmartAnnotation.Managers;

internal class VisibleElementsFilter : IVisibleElementsFilter
{
    private readonly View _view;
    private readonly Autodesk.Revit.DB.Document _document;
    private readonly CustomContextExporter _custom2DExporter;
    private readonly ILogger _logger;
    private CustomExportResult? _renderResult;
    /// <summary>
    /// Accessing any result-based member before Init throws here.
    /// </summary>
    private CustomExportResult RenderResult => _renderResult ?? throw new Exception(ExceptionMsg.EXCEPTION_EXPORT_RESULT_NULL);


    public VisibleElementsFilter(Autodesk.Revit.DB.Document document, View view, ILogger logger, ISanoConfigurationService configurationService)
    {
        _view = view;
        _document = document;
        _logger = logger;

        _custom2DExporter = new CustomContextExporter(_document, view, _logger, configurationService);
    }

    public void Init(IList<LinkElementId> selectedElements, SettingTemplateModel settingTemplate, CancellationToken ct, AnnotationJobAction annotationType = AnnotationJobAction.TagAndArrange)
    {
        // Ids are resolved to elements through GetLinkElement, then passed to the list-based Init.
        var selectedLinkElements = selectedElements.Select(id => new LinkElement(_document.GetLinkElement(id), id)).ToList();
        Init(selectedLinkElements, settingTemplate, ct, annotationType);
    }
    public void Init(IList<LinkElement> selectedElements, SettingTemplateModel settingTemplate, CancellationToken ct, AnnotationJobAction annotationType = AnnotationJobAction.TagAndArrange)
    {
        // Copying the list keeps the added link instances out of the caller's list.
        var visibleElements = selectedElements.ToList();

        // If the check box is checked, add link elements to list to run Custom Exporter.
        if (settingTemplate.AvoidLinkElements)
        {
            var linkInstances = GetLinkInstance();
            var linkElements = linkInstances.Select(l => new LinkElement(l, new LinkElementId(l.Id)));
            visibleElements.AddRange(linkElements);
        }

        ///This method is responsible to render element lines and texts only in the selected elements instead of all elements in projectInfo
        _renderResult = _custom2DExporter.Export(visibleElements, annotationType, ct);
    }

    /// <summary>
    /// Fetches all the RevitLinkInstances present in the current document.
    /// </summary>
    /// <returns>List of RevitLinkInstances.</returns>
    private List<RevitLinkInstance> GetLinkInstance()
    {
        // The collector is scoped to the view, so only link instances present in it are returned,
        // and only those with a loaded link document.
        return new FilteredElementCollector(_document, _view.Id)
            .OfCategory(BuiltInCategory.OST_RvtLinks)
            .Cast<RevitLinkInstance>()
            .Where(l => l.GetLinkDocument() != null)
            .Where(l => l.IsValidObject)
            .ToList();
    }

    public bool IsVisible(Element element)
    {
        /// If element is already rendered using Custom Exporter, avoid running the method "element.get_BoundingBox(_view)" to improve the performance
        if (!(!RenderResult.Skipped
        && !element.IsAnnotation()
        && element is not SpatialElement
        && element is not AssemblyInstance
        && element is not Autodesk.Revit.DB.Structure.Truss)
        || element.Category.ToBuiltInCategory() == BuiltInCategory.OST_Sections)
        {
            // On this path, any non-null bounding box in the view counts as visible.
            return element.get_BoundingBox(_view) != null;
        }
        else
        {
            // On this path, an element is visible only if the exporter produced a render entry for
            // it.
            return RenderResult.ElementRenderResult.ContainsKey(element);
        }
    }

    public ElementRenderResult? GetElementLines(Element element)
    {
        // Null means the exporter recorded no lines for this element.
        if (RenderResult.ElementRenderResult.TryGetValue(element, out ElementRenderResult result))
            return result;
        return null;
    }

    /// <summary>
    /// Texts from all still-valid elements in linked documents are flattened into one list.
    /// </summary>
    public IList<RenderedText> GetVisibleAnnotationsInLink()
        => RenderResult.ElementTexts
            .Where(e => e.Key.IsValidObject)
            .Where(e => e.Key.Document.IsLinked)
            .SelectMany(e => e.Value).ToList();

    public IList<KeyValuePair<Element, ElementRenderResult>> GetVisibleLinkedElements()
        => RenderResult.ElementRenderResult
            .Where(e => e.Key.IsValidObject)
            .Where(e => e.Key.Document.IsLinked)
            .ToList();
    public IList<RenderedText>? GetElementTexts(Element element)
    {
        // Null means no texts were recorded, as distinct from an empty list.
        if (RenderResult.ElementTexts.TryGetValue(element, out List<RenderedText> result))
            return result;
        return null;
    }
}
