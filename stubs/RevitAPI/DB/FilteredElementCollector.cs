// Stand-in for Revit's Autodesk.Revit.DB.FilteredElementCollector: filters the elements of a document (class, category, view, type or instance) for real.
using System.Collections;

namespace Autodesk.Revit.DB
{
    public class FilteredElementCollector : IEnumerable<Element>
    {
        private IEnumerable<Element> _elements;
        
        public FilteredElementCollector(Document document)
        {
            _elements = document.Elements.ToList();
        }
        
        public FilteredElementCollector(Document document, ElementId viewId)
        {
            _elements = document.Elements.Where(e => !(e is View) && (!e.ViewSpecific || e.OwnerViewId == viewId)).ToList();
        }
        
        public FilteredElementCollector(Document document, ICollection<ElementId> elementIds)
        {
            // Revit throws on an empty id collection; this stub just yields no elements.
            _elements = elementIds.Select(document.GetElement).Where(e => e != null).ToList();
        }
        
        private FilteredElementCollector Where(Func<Element, bool> predicate)
        {
            _elements = _elements.Where(predicate).ToList();
            return this;
        }
        
        public FilteredElementCollector OfClass(Type type) => WherePasses(new ElementClassFilter(type));
        public FilteredElementCollector OfCategory(BuiltInCategory category) => WherePasses(new ElementCategoryFilter(category));
        public FilteredElementCollector OfCategoryId(ElementId categoryId) => WherePasses(new ElementCategoryFilter(categoryId));
        public FilteredElementCollector WhereElementIsElementType() => Where(e => e is ElementType);
        public FilteredElementCollector WhereElementIsNotElementType() => Where(e => !(e is ElementType));
        public FilteredElementCollector WherePasses(ElementFilter filter) => Where(filter.PassesFilter);
        /// <summary>
        /// Revit throws when no filter was applied before reading; this returns every element.
        /// </summary>
        public IList<Element> ToElements() => _elements.ToList();
        public ICollection<ElementId> ToElementIds() => _elements.Select(e => e.Id).ToList();
        public Element FirstElement() => _elements.FirstOrDefault();
        public int GetElementCount() => _elements.Count();
        public IEnumerator<Element> GetEnumerator() => _elements.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>Elements of a linked model that show in a view of the host.</summary>
        public FilteredElementCollector(Document hostDocument, ElementId viewId, ElementId linkId)
        {
            var link = hostDocument.GetElement(linkId) as RevitLinkInstance;
            _elements = link?.GetLinkDocument()?.Elements.Where(e => !(e is View) && !e.ViewSpecific).ToList() ?? new List<Element>();
        }

        public FilteredElementCollector OfCategories(ICollection<BuiltInCategory> categories) => WherePasses(new ElementMulticategoryFilter(categories));
    }
}
