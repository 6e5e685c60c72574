/*
 * Resolves Revit references for elements of one document as seen in one view. The constructor
 * scans the assembly that defines IElementReferenceModel and creates every concrete implementation
 * except the caching wrapper. It wraps each one in ElementReferenceModelCache and indexes them by
 * the category each reports. GetReferences dispatches on the element's built-in category and
 * returns an empty sequence when no model handles it. The two lookup methods map a stored string
 * or a Revit Reference back to one of those computed references, or wrap a Revit reference when
 * none matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Constant;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models.ElementReference;
using System.Reflection;

namespace RalviNix.SmartAnnotation.Services
{
    internal class ElementReferencesService
    {
        readonly IReadOnlyDictionary<BuiltInCategory, IElementReferenceModel> _elementReferences;
        readonly Document _document;
        readonly View _view;

        public ElementReferencesService(Document document, View view)
        {
            _document = document;

            var assembly = typeof(IElementReferenceModel).Assembly;
            var types = assembly.GetTypes()
                                .Where(t => typeof(IElementReferenceModel).IsAssignableFrom(t))
                                .Where(t => !t.Equals(typeof(ElementReferenceModelCache)))
                                .Where(t => !t.IsAbstract && !t.IsInterface);

            // Each discovered type is created through its public parameterless constructor; a type
            // lacking one makes construction throw.
            var models = types.Select(Activator.CreateInstance)
                              .Cast<IElementReferenceModel>()
                              .Select(m => new ElementReferenceModelCache(m));

            // ToDictionary throws if two models report the same Category, so each category must be
            // served by exactly one implementation.
            _elementReferences = models.ToDictionary(m => m.Category, m => (IElementReferenceModel)m);
            _view = view;
        }

        /// <summary>
        /// First looks for a computed reference of the linked element whose Guid matches the string
        /// exactly (ordinal). If none does, it parses the string as a stable representation against
        /// this document. A parse failure is logged and yields null.
        /// </summary>
        public IReference LookupReferenceGUID(LinkElementId linkElementId, string referenceStableRepresentation)
        {
            var hostElement = _document.GetLinkElement(linkElementId);
            if (hostElement == null)
                return null;

            var references = GetReferences(hostElement);
            var reference = references.FirstOrDefault(r => r.Guid.Equals(referenceStableRepresentation, StringComparison.Ordinal));
            if (reference != null)
                return reference;

            Reference referenceByStable = null;
            try
            {
                referenceByStable = Reference.ParseFromStableRepresentation(_document, referenceStableRepresentation);
            }
            catch
            {
                //stable representation could changed due to unload/reload or delete/undamage
                RevitApplication.Logger.Warning(
                    $"LookupReferenceGUID: Fail to lookup Reference ③ element(ElementId={hostElement.Id}) StableRepresentation {referenceStableRepresentation}"
                    );
            }
            if (referenceByStable == null)
                return null;

            //resovle links
            if (linkElementId.LinkInstanceId != ElementId.InvalidElementId)
            {
                // The parsed reference is tied to the link instance only when the stored id
                // resolves to a RevitLinkInstance in this document.
                if (_document.GetElement(linkElementId.LinkInstanceId) is RevitLinkInstance linkInstance)
                {
                    return new ElementReference(referenceByStable, hostElement, linkInstance);
                }
            }

            // Reached when there is no link instance id or it does not resolve to a link instance;
            // the reference is then wrapped with the host element alone.
            return referenceByStable is null ? null : new ElementReference(referenceByStable, hostElement);
        }

        public IReference LookupReference(Reference reference)
        {
            if (reference is null)
                return null;

            var element = _document.GetElement(reference);

            var references = GetReferences(element);

            // When no computed reference equals the Revit reference, it is wrapped directly, so a
            // non-null input always produces a non-null result.
            return references.FirstOrDefault(r => r.Equals(reference)) ?? new ElementReference(reference, element);
        }

        public IEnumerable<IReference> GetReferences(Element element)
        {
            var category = element.Category.ToBuiltInCategory();
            if (_elementReferences.TryGetValue(category, out var referenceCalculator))
            {
                // Goes through the per-element, per-view cache, so repeated calls for the same
                // element return the same sequence object.
                return referenceCalculator.GetReferences(element, _view);
            }
            return Enumerable.Empty<IReference>();
        }

        public IEnumerable<IReference> GetReferences(Element element, ElementReferenceType type, ElementId revitLinkInstanceId = null)
        {
            var category = element.Category.ToBuiltInCategory();
            if (_elementReferences.TryGetValue(category, out var referenceCalculator))
            {
                // ToList materializes the sequence so the references can be walked by index for
                // link conversion.
                var references = referenceCalculator.GetReferences(element, _view, type).ToList();
                if (revitLinkInstanceId is null)
                    return references;

                //resovle links
                if (_document.GetElement(revitLinkInstanceId) is RevitLinkInstance linkInstance)
                {
                    // Each reference is converted in place to refer through the link instance. If
                    // the id does not resolve to a RevitLinkInstance, the list is returned
                    // unconverted.
                    for (int i = 0; i < references.Count(); i++)
                    {
                        references[i].ConvertToLinkReference(linkInstance);
                    }
                }
                return references;
            }
            return Enumerable.Empty<IReference>();
        }

    }
}
