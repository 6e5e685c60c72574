/*
 * Supplies lists of element types, families and categories for MEP and text elements. Local and
 * linked variants come in pairs, e.g. GetMepElementTypes with GetLinkedMepElementTypes, and
 * GetFabricationPartTypes with GetLinkedDocumentsFabricationPartTypes.
 */
using RalviNix.SmartAnnotation.Models;

using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Repositories
{
    public interface IElementTypeRepository
    {
        IList<ElementCategoryModel> GetMepCategories();
        IList<FamilyTypeModel> GetMepFamilies();
        IList<FamilyTypeModel> GetAllFamilies();
        IList<IElementType> GetMepTypes();
        /// <summary>
        /// This is the only member that takes an argument, a progress handler, and returns nothing.
        /// </summary>
        void InitializeRepository(Views.IActionProgressHandler progressHandler);
        IList<TextElementFamilyTypeModel> GetTextElementFamilies();
        IList<ElementTypeModel> GetMepElementTypesExcludingFabrications();
        IList<ElementTypeModel> GetLinkedMepElementTypesExcludingFabrications();
        IList<ElementTypeModel> GetFabricationPartTypes();
        IList<ElementTypeModel> GetLinkedDocumentsFabricationPartTypes();
        IList<ElementTypeModel> GetMepElementTypes();
        IList<ElementTypeModel> GetLinkedMepElementTypes();
    }
}
