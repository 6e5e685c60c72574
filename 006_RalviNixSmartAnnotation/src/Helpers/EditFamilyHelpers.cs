using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;

namespace RalviNix.SmartAnnotation.Helpers
{
    public static class EditFamilyHelpers
    {
        /// <summary>
        /// The element types of the given categories in the document.
        /// </summary>
        public static List<ElementTypeModel> GetTypesInCategory(Document document, BuiltInCategory[] categories)
        {
            return new FilteredElementCollector(document)
                .WherePasses(new ElementMulticategoryFilter(categories))
                .WhereElementIsElementType()
                .Cast<ElementType>()
                .Select(t => new ElementTypeModel(t))
                .ToList();
        }

        /// <summary>
        /// The elements (not types) of the given categories in the document.
        /// </summary>
        public static IEnumerable<Element> GetElementsInCategory(Document document, BuiltInCategory[] categories)
        {
            return new FilteredElementCollector(document)
                .WherePasses(new ElementMulticategoryFilter(categories))
                .WhereElementIsNotElementType();
        }
    }
}
