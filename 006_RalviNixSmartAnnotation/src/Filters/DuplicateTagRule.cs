using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Controls;

namespace RalviNix.SmartAnnotation.Filters
{
    /// <summary>
    /// An element already carrying two or more tags of the position's tag type is not tagged again.
    /// </summary>
    public class DuplicateTagRule : IElementCondition
    {
        private readonly TagPosition _tagPosition;

        public DuplicateTagRule(TagPosition tagPosition)
        {
            _tagPosition = tagPosition;
        }

        public bool Validate(Element element) => CountTags(element, _tagPosition.TagId) < 2;

        internal static int CountTags(Element element, int tagTypeId)
        {
            return new FilteredElementCollector(element.Document).OfClass(typeof(IndependentTag)).Cast<IndependentTag>()
                .Count(t => t.GetTypeId().IntegerValue == tagTypeId && t.GetTaggedLocalElementIds().Contains(element.Id));
        }
    }

    /// <summary>
    /// An element already tagged with the position's tag type is tagged again only when the
    /// position thins repeated tags (alternate distance above zero).
    /// </summary>
    public class AllowDuplicateTagsRule : IElementCondition
    {
        private readonly TagPosition _tagPosition;

        public AllowDuplicateTagsRule(TagPosition tagPosition)
        {
            _tagPosition = tagPosition;
        }

        public bool Validate(Element element) => _tagPosition.AlternateDistance > 0 || DuplicateTagRule.CountTags(element, _tagPosition.TagId) == 0;
    }
}
