using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using RalviNix.SmartAnnotation.Extensions;

namespace RalviNix.SmartAnnotation.Filters
{
    /// <summary>
    /// Lets the user pick tags only (independent tags of elements, spot dimensions and room, space
    /// and area tags).
    /// </summary>
    public class TagFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return elem != null && elem.IsTag();
        }

        /// <summary>
        /// Tags are picked as whole elements, never through a reference to part of one.
        /// </summary>
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
