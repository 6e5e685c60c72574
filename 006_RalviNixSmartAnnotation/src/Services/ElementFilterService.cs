/*
 * Reads every parameter filter element in the Revit document and groups simple models of them by
 * the categories each filter applies to. GetFilters collects the filters, GetFilterModelsLookup
 * builds a fresh category map from them on each call, and GetFilterModels picks one category's
 * list from that map.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.ViewModels;

namespace RalviNix.SmartAnnotation.Services
{
    class ElementFilterService
    {
        private readonly Document _document;

        public ElementFilterService(Document document)
        {
            _document = document;
        }

        public List<ElementFilterModel> GetFilterModels(BuiltInCategory elementCategory)
        {
            // The lookup comes from a dictionary, so each key holds exactly one list and
            // FirstOrDefault returns it; a category that no filter uses yields an empty sequence,
            // so a new empty list is returned.
            var result = GetFilterModelsLookup()[elementCategory].FirstOrDefault() ?? new List<ElementFilterModel>();
            return result;
        }

        public ILookup<BuiltInCategory, List<ElementFilterModel>> GetFilterModelsLookup()
        {
            Dictionary<BuiltInCategory, List<ElementFilterModel>> result = new Dictionary<BuiltInCategory, List<ElementFilterModel>>();

            foreach (var filter in GetFilters())
            {
                var catIds = filter.GetCategories().Select(c => c.GetIDValue()).ToList();

                foreach (var catId in catIds)
                {
                    // The category id value is narrowed to int so it can be cast to the
                    // BuiltInCategory key.
                    var builtInInt = (int)catId;

                    if (!result.ContainsKey((BuiltInCategory)builtInInt))
                        result.Add((BuiltInCategory)builtInInt, new List<ElementFilterModel>());

                    // A filter that applies to three categories gets three separate model objects,
                    // one in each list, and each starts unselected.
                    result[(BuiltInCategory)builtInInt].Add(new ElementFilterModel()
                    {
                        Name = filter.Name,
                        Id = filter.Id.GetIDValue(),
                        Selected = false
                    });
                }
            }

            var lookup = result.ToLookup(kvp => kvp.Key, kvp => kvp.Value);
                
            return lookup;
        }

        public List<ParameterFilterElement> GetFilters()
        {
            FilteredElementCollector allFilters = new FilteredElementCollector(_document);
            var isFilters = allFilters.OfClass(typeof(ParameterFilterElement)).Cast<ParameterFilterElement>();
            return isFilters.ToList();
        }
    }
}
