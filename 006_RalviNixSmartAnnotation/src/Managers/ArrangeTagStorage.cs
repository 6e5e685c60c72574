/*
 * At construction, collects every family symbol in the document whose category id is one of the
 * tag categories, wrapped as TagSymbolInfo. It keeps these next to the tags chosen for the
 * arrangement.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Controls;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Repositories;

namespace RalviNix.SmartAnnotation.Managers
{
    /// <summary>
    /// The tag types of a document and the tags chosen for an arrangement.
    /// </summary>
    public class ArrangeTagStorage
    {
        public ArrangeTagStorage(Document document, List<TagSymbol> selectedTags)
        {
            // Categories are compared by integer id, so the enum values are cast once; symbols
            // without a category are skipped.
            var tagCategories = ElementTypeRepository.GetTagsCategories().Select(c => (int)c).ToList();
            DocumentTagFamilySymbolList = new FilteredElementCollector(document).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .Where(s => s.Category != null && tagCategories.Contains(s.Category.Id.IntegerValue))
                .Select(s => new TagSymbolInfo(s)).ToList();
            // A null selection becomes an empty list, so the property is never null.
            SelectedTagsFamilySymbolList = selectedTags ?? new List<TagSymbol>();
        }

        public List<TagSymbolInfo> DocumentTagFamilySymbolList { get; }

        public List<TagSymbol> SelectedTagsFamilySymbolList { get; }
    }
}
