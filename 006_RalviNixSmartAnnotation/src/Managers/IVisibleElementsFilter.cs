/*
 * Visibility and rendering queries: a yes/no visibility test per element, that element's rendered
 * lines and texts, and link-wide lists of visible annotations and of elements paired with their
 * render results.
 */
using Autodesk.Revit.DB;

using RalviNix.SmartAnnotation.Export;

using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Managers
{
    public interface IVisibleElementsFilter
    {
        bool IsVisible(Element element);

        ElementRenderResult GetElementLines(Element element);

        IList<RenderedText> GetElementTexts(Element element);

        IList<RenderedText> GetVisibleAnnotationsInLink();

        IList<KeyValuePair<Element, ElementRenderResult>> GetVisibleLinkedElements();
    }
}
