/*
 * Builds the list of element ids to annotate in a view, either from the user's current selection
 * or by prompting the user to pick elements. Host and linked elements are both handled. Each path
 * runs its ids through ProcessSelectedElements, which adds the members of nested elements and
 * keeps only what the ValidElementFilter allows. The selection filter is stored per call by
 * GetElements, and the private instance methods depend on it. The static methods gather every
 * qualifying element in a view, or in a linked model seen through a view, with their own filter.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Filters;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Properties;
using Autodesk.Revit.Attributes;
using System.Collections.Generic;
using System.Linq;

namespace RalviNix.SmartAnnotation.Managers;

internal class ElementCollector
{
    private readonly UIDocument _uiDocument;
    /// <summary>
    /// Set by GetElements before either private helper uses it. Calling those helpers first would
    /// pass a null filter.
    /// </summary>
    private ISelectionFilter _filter;

    public ElementCollector(UIDocument uiDocument)
    {
        _uiDocument = uiDocument;
    }

    public IEnumerable<LinkElementId> GetElements(AnnotationSetting annotationSetting, View view)
    {
        // Link templates make the filter accept elements from linked models.
        var isLinking = annotationSetting.SettingTemplate.Type == SettingTemplateType.Link;
        _filter = new ValidElementFilter(_uiDocument.Document, isLinking);
        var ids = _uiDocument.Selection.GetElementIds();

        // The user is prompted whenever a link template is used, even if elements are already
        // selected. An empty selection always leads to a prompt.
        if (isLinking || !ids.Any())
            return AskUserToSelectObjects(annotationSetting, view).ToList();

        return FilterAndReturnSelectedElements(view);
    }

    /// <summary>
    ///     Filters the and return selected elements.
    /// </summary>
    /// <param name="view">The view.</param>
    /// <returns>IList&lt;LinkElementId&gt;.</returns>
    private IList<LinkElementId> FilterAndReturnSelectedElements(View view)
    {
        var userSelectedElements = _uiDocument
            .Selection
            .GetElementIds()
            .Select(id => new LinkElementId(id))
            .ToList();

        // Selected ids are expanded with nested members and filtered, then reduced to host ids.
        // The ToList runs the filter once, before the intersection.
        var selectedProceedList = ProcessSelectedElements(_uiDocument.Document, _filter, userSelectedElements)
            .ToList()
            .Select(e => e.HostElementId);

        var viewElementList = new FilteredElementCollector(_uiDocument.Document, view.Id)
            .WhereElementIsNotElementType()
            .ToElementIds();

        // Only selected elements that actually appear in the view, and are not element types, are
        // returned.
        return selectedProceedList
            .Intersect(viewElementList)
            .Select(elementId => new LinkElementId(elementId))
            .ToList();
    }

    /// <summary>
    ///     Asks the user to select objects.
    /// </summary>
    /// <param name="annotationSetting">The annotation setting.</param>
    /// <param name="view">The view.</param>
    /// <returns>IList&lt;LinkElementId&gt;.</returns>
    private IList<LinkElementId> AskUserToSelectObjects(AnnotationSetting annotationSetting, View view)
    {
        // Picking switches to linked elements for any non-default template type unless the action
        // is Arrange.
        var objectType = annotationSetting.SettingTemplate.Type != default(SettingTemplateType) &&
                         annotationSetting.Action != AnnotationJobAction.Arrange
            ? ObjectType.LinkedElement
            : ObjectType.Element;

        var references = _uiDocument
            .Selection
            .PickObjects(objectType, _filter, Resources.SelectElementsMessage);
        var userSelectedElements = references.Select(r => r.ToLinkElementId());
        var allElementProceedList = ProcessSelectedElements(_uiDocument.Document, _filter, userSelectedElements);

        // When picking linked elements, the host view's non-tag elements are added as well. Union
        // drops ids that are already present.
        if (objectType == ObjectType.LinkedElement)
            allElementProceedList = allElementProceedList.Union(GetAllElementsExceptTagsInView(view.Document, view));

        return allElementProceedList.ToList();
    }

    /// <summary>
    ///     Processes the selected elements.
    /// </summary>
    /// <param name="document">The document.</param>
    /// <param name="filter">The filter.</param>
    /// <param name="selectedElementRefList">The selected element reference list.</param>
    /// <returns>IEnumerable&lt;LinkElementId&gt;.</returns>
    private static IEnumerable<LinkElementId> ProcessSelectedElements(Document document, ISelectionFilter filter,
        IEnumerable<LinkElementId> selectedElementRefList)
    {
        var linkElementMembers = new List<LinkElement>();
        foreach (var elementId in selectedElementRefList)
        {
            var element = document.GetLinkElement(elementId);
            // An invalid link instance id means the element lives in the host document.
            var isLinking = elementId.LinkInstanceId != ElementId.InvalidElementId;
            // Members of a nested element inherit the link instance of their parent. The parent
            // itself is still added after its members.
            if (element.IsNestedElement())
            {
                var members = element.GetNestedElementMembers();
                if (!isLinking) linkElementMembers.AddRange(members.Select(m => new LinkElement(m)));
                else linkElementMembers.AddRange(members.Select(m => new LinkElement(m, elementId.LinkInstanceId)));
            }

            linkElementMembers.Add(new LinkElement(element, elementId));
        }

        // The query is deferred: the filter runs only when callers enumerate the result, and it
        // runs again on each enumeration.
        var result = linkElementMembers
            .Where(e => filter.AllowElement(e.Element))
            .Select(e => e.Id);

        return result;
    }

    /// <summary>
    ///     Gets the all elements except tags in view.
    /// </summary>
    /// <param name="document">The document.</param>
    /// <param name="view">The view.</param>
    /// <returns>IList&lt;LinkElementId&gt;.</returns>
    public static IList<LinkElementId> GetAllElementsExceptTagsInView(Document document, View view)
    {
        var independentTagFilter = new ElementClassFilter(typeof(IndependentTag), true);
        var spatialElementTagFilter = new ElementClassFilter(typeof(SpatialElementTag), true);
        var spotDimensionFilter = new ElementClassFilter(typeof(SpotDimension), true);

        // Each class filter is inverted, so ANDing them keeps elements that are none of
        // independent tags, spatial element tags or spot dimensions.
        var excludeFilter = new LogicalAndFilter(new List<ElementFilter>(
            [independentTagFilter, spatialElementTagFilter, spotDimensionFilter]));

        var viewElements = new FilteredElementCollector(document, view.Id)
            .WhereElementIsNotElementType()
            .WherePasses(excludeFilter);

        // Elements that are no longer valid objects are skipped before their ids are wrapped.
        var viewElementsLinkElementId =
            viewElements.Where(e => e.IsValidObject).Select(e => new LinkElementId(e.Id)).ToList();
        var filter = new ValidElementFilter(document, false);

        return ProcessSelectedElements(document, filter, viewElementsLinkElementId).ToList();
    }

    public static IList<LinkElementId> GetAllElementsInView(Document document, View view)
    {
        // Same as GetAllElementsExceptTagsInView, but tags and spot dimensions are kept.
        var viewElementsLinkElementId = new FilteredElementCollector(document, view.Id)
            .WhereElementIsNotElementType()
            .Where(e => e.IsValidObject).Select(e => new LinkElementId(e.Id)).ToList();
        var filter = new ValidElementFilter(document, false);

        return ProcessSelectedElements(document, filter, viewElementsLinkElementId).ToList();
    }

    public static IList<LinkElementId> GetAllLinkedElements(Document document, View view, RevitLinkInstance revitLinkInstance)
    {
        // The collector lists the linked model's elements visible in this host view. Each id pairs
        // the link instance with the element's id inside the link.
        var viewElements = new FilteredElementCollector(document, view.Id, revitLinkInstance.Id)
            .WhereElementIsNotElementType()
            .Where(e => e.IsValidObject).Select(e => new LinkElementId(revitLinkInstance.Id, e.Id)).ToList();

        // The filter is built in linking mode to match these linked ids.
        var filter = new ValidElementFilter(document, true);

        return ProcessSelectedElements(document, filter, viewElements).ToList();
    }
}
