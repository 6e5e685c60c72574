/*
 * Wraps another IElementReferenceModel and memoizes its reference lookups so the wrapped model is
 * queried at most once per key. Results of the untyped lookup are keyed by the element and view
 * ids, and results of the typed lookup by element id, view id and reference type, in two separate
 * dictionaries. On the first call for a key the call is forwarded, and the returned sequence
 * object is stored and handed back. Later calls return that same object. Entries are never
 * removed, so the cache lives as long as its owner.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models.ElementReference;

namespace RalviNix.SmartAnnotation.Services
{
    public class ElementReferenceModelCache : IElementReferenceModel
    {
        private readonly IElementReferenceModel _model;
        /// <summary>
        /// Keyed by ids rather than Element and View objects, so different wrapper instances for
        /// the same element and view hit the same entry.
        /// </summary>
        private Dictionary<(ElementId, ElementId), IEnumerable<IReference>> _cache;
        private Dictionary<(ElementId, ElementId, ElementReferenceType), IEnumerable<IReference>> _typeCache;

        public ElementReferenceModelCache(IElementReferenceModel model)
        {
            _model = model;
            _cache = new Dictionary<(ElementId, ElementId), IEnumerable<IReference>>();
            _typeCache = new Dictionary<(ElementId, ElementId, ElementReferenceType), IEnumerable<IReference>>();
        }

        /// <summary>
        /// Forwarded unchanged so the wrapper can stand in for the wrapped model in a
        /// category-keyed lookup.
        /// </summary>
        public BuiltInCategory Category => _model.Category;

        public IEnumerable<IReference> GetReferences(Element element, View view)
        {
            var key = (element.Id, view.Id);
            if (_cache.TryGetValue(key, out IEnumerable<IReference> value))
            {
                return value;
            }

            IEnumerable<IReference> references = _model.GetReferences(element, view);
            _cache[key] = references;
            return references;
        }

        public IEnumerable<IReference> GetReferences(Element element, View view, ElementReferenceType type)
        {
            var key = (element.Id, view.Id, type);
            if (_typeCache.TryGetValue(key, out IEnumerable<IReference> value))
            {
                return value;
            }

            IEnumerable<IReference> references = _model.GetReferences(element, view, type);
            // A typed query does not reuse the untyped entry for the same element and view; each
            // reference type gets its own forwarded call.
            _typeCache[key] = references;
            return references;
        }
    }
}
