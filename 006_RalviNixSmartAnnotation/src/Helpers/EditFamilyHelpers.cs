using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;

namespace RalviNix.SmartAnnotation.Helpers
{
    public static class EditFamilyHelpers
    {
        /// <summary>
        /// The element types of the document in any of the categories.
        /// </summary>
        public static List<ElementTypeModel> GetTypesInCategory(Document document, IEnumerable<BuiltInCategory> categories)
        {
            return new FilteredElementCollector(document)
                .WhereElementIsElementType()
                .OfCategories(categories.ToArray())
                .Cast<ElementType>()
                .Select(t => new ElementTypeModel(t))
                .ToList();
        }

        /// <summary>
        /// The elements (not types) of the document in any of the categories.
        /// </summary>
        public static IEnumerable<Element> GetElementsInCategory(Document document, IEnumerable<BuiltInCategory> categories)
        {
            return new FilteredElementCollector(document)
                .WhereElementIsNotElementType()
                .OfCategories(categories.ToArray())
                .ToElements();
        }
    }
}
