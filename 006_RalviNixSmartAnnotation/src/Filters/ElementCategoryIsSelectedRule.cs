using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Controls;

namespace RalviNix.SmartAnnotation.Filters
{
    /// <summary>
    /// When the tag position names element family types, only elements of those families are
    /// tagged; an empty list selects all.
    /// </summary>
    public class ElementCategoryIsSelectedRule : IElementCondition
    {
        private readonly TagPosition _tagPosition;
        private readonly Document _document;

        public ElementCategoryIsSelectedRule(TagPosition tagPosition, Document document)
        {
            _tagPosition = tagPosition;
            _document = document;
        }

        public bool Validate(Element element)
        {
            var familyTypes = _tagPosition.ElementFamilyTypes;
            if (familyTypes == null || familyTypes.Count == 0) return true;
            return familyTypes.Contains((_document.GetElement(element.GetTypeId()) as ElementType)?.FamilyName ?? string.Empty);
        }
    }
}
