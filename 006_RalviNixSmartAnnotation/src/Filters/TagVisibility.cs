/*
 * Lets an element through for tagging only when Element.IsHidden reports that it is not hidden in
 * the view given to the constructor. Elements hidden in that view therefore get no tag.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Controls;

namespace RalviNix.SmartAnnotation.Filters
{
    /// <summary>
    /// Only elements shown in the view are tagged.
    /// </summary>
    public class TagVisibility : IElementCondition
    {
        private readonly TagPosition _tagPosition;
        private readonly View _view;

        public TagVisibility(TagPosition tagPosition, View view)
        {
            _tagPosition = tagPosition;
            _view = view;
        }

        public bool Validate(Element element) => !element.IsHidden(_view);
    }
}
