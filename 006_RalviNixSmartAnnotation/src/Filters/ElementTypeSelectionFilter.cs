/*
 * Lets the user pick elements of one category, in the host model or through link instances, and
 * returns each distinct type of the picked elements once. SelectTypes raises SelectionRequested
 * before the pick and SelectionEnded in a finally block, so listeners get the end event after
 * success, cancel or error. The nested CategoryFilter limits what the pick accepts. In link mode,
 * only link instances pass as elements, and a reference passes when its linked element has the
 * category. Otherwise elements pass by category and references never pass.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;

namespace RalviNix.SmartAnnotation.Filters
{
    /// <summary>
    /// Asks the user to pick elements of one category in the model (or in linked models) and
    /// gives back the distinct types of the picked elements. Cancelling the pick gives no types.
    /// </summary>
    public class ElementTypeSelectionFilter : IElementTypeSelectionFilter
    {
        private readonly UIDocument _uiDocument;
        private readonly bool _link;

        public ElementTypeSelectionFilter(UIDocument uiDocument, bool link)
        {
            _uiDocument = uiDocument;
            _link = link;
        }

        public event SelectionEvent SelectionRequested;
        public event SelectionEvent SelectionEnded;

        public IList<IElementType> SelectTypes(BuiltInCategory elementCategory)
        {
            SelectionRequested?.Invoke();
            try
            {
                var document = _uiDocument.Document;
                var objectType = _link ? ObjectType.LinkedElement : ObjectType.Element;
                var references = _uiDocument.Selection.PickObjects(objectType, new CategoryFilter(document, elementCategory, _link));
                // Picked elements that cannot be resolved, or whose type is not an ElementType,
                // are dropped. Grouping by UniqueId returns a type once even when several of its
                // elements were picked.
                return references
                    .Select(r => document.GetLinkElement(r.ToLinkElementId()))
                    .Where(e => e != null)
                    .Select(e => e.Document.GetElement(e.GetTypeId()) as ElementType)
                    .Where(t => t != null)
                    .GroupBy(t => t.UniqueId)
                    .Select(g => (IElementType)new ElementTypeModel(g.First()))
                    .ToList();
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // A cancelled pick ends with OperationCanceledException and gives an empty list.
                // Other exceptions propagate once SelectionEnded has run.
                return new List<IElementType>();
            }
            finally
            {
                SelectionEnded?.Invoke();
            }
        }

        private class CategoryFilter : ISelectionFilter
        {
            private readonly Document _document;
            private readonly BuiltInCategory _category;
            private readonly bool _link;

            public CategoryFilter(Document document, BuiltInCategory category, bool link)
            {
                _document = document;
                _category = category;
                _link = link;
            }

            public bool AllowElement(Element elem)
            {
                return _link ? elem is RevitLinkInstance : elem.Category?.BuiltInCategory == _category;
            }

            public bool AllowReference(Reference reference, XYZ position)
            {
                return _link && _document.GetLinkElement(reference.ToLinkElementId())?.Category?.BuiltInCategory == _category;
            }
        }
    }
}
