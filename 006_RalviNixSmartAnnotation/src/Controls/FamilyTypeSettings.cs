using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Helpers;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Repositories;
using RalviNix.SmartAnnotation.ViewModels;

namespace RalviNix.SmartAnnotation.Controls
{
    public class FamilyTypeSettings
    {
        private readonly Document _document;

        public FamilyTypeSettings(Document document)
        {
            _document = document;
        }

        /// <summary>
        /// Returns new category models each call, so existing selection lists are not reused or
        /// updated.
        /// </summary>
        public List<ElementCategoryModel> GetFamilyTypes()
        {
            var categories = ElementTypeRepository.MechanicalElementsList
                .Select(c => new ElementCategoryModel(c.ElementCategory, c.Title, c.Class.ToString(), false)).ToList();

            foreach (var category in categories)
            {
                var elementTypes = EditFamilyHelpers.GetTypesInCategory(_document, new[] { category.Category });

                category.ElementTypes = new BindingList<IElementType>();

                foreach (var elementType in elementTypes)
                {
                    var selectElementType = new ElementTypeSelect(elementType);
                    category.ElementTypes.Add(selectElementType);
                }
            }

            // This pass needs ElementTypes filled by the loop above.
            foreach (var category in categories)
            {
                // A category with no element types still gets an empty, non-null list.
                category.FamilyTypes = new BindingList<FamilyTypeModel>();

                // Types sharing a family name collapse to one family entry per category.
                var famTypes = category.ElementTypes.Select(c => c.FamilyName).Distinct();

                foreach (var famType in famTypes)
                {
                    var updateFamType = new FamilyTypeModel
                    {
                        Name = famType,
                        Category = category.Category
                    };
                    category.FamilyTypes.Add(updateFamType);
                }

            }

            return categories;
        }
    }
}
