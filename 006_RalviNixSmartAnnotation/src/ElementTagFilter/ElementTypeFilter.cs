using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Properties;
using System.Linq;

namespace RalviNix.SmartAnnotation.ElementTagFilter;

/// <summary>
/// Represents a filter used to determine the types of elements that should be tagged.
/// </summary>
internal class ElementTypeFilter : IElementTagFilter
{
    private readonly ILookup<BuiltInCategory, ElementInfoModel> _mechanicalElementsLookup;
    /// <summary>
    /// The name of the filter.
    /// </summary>
    public string Name { get; } = Resources.ElementFilterTitle;

    /// <summary>
    /// Initializes a new instance of the <see cref="ElementTypeFilter"/> class.
    /// </summary>
    /// <param name="mechanicalElementsLookup">Lookup containing mechanical element info by category.</param>
    public ElementTypeFilter(ILookup<BuiltInCategory, ElementInfoModel> mechanicalElementsLookup)
    {
        _mechanicalElementsLookup = mechanicalElementsLookup;
    }

    /// <summary>
    /// Determines whether a given element should be allowed based on the tag setting.
    /// </summary>
    /// <param name="element">The element to be checked.</param>
    /// <param name="tagSetting">The tag setting.</param>
    /// <returns>True if the element should be allowed, otherwise false.</returns>
    public bool AllowElement(Element element, TagSettingModel tagSetting)
    {
        // Categories flagged NoTypes, or elements without a type, skip the type check and always
        // pass.
        var elementInfo = _mechanicalElementsLookup[element.Category.ToBuiltInCategory()].FirstOrDefault();
        bool noTypes = elementInfo?.NoTypes == true || element.GetTypeId() == ElementId.InvalidElementId;
        if (!noTypes)
        {
            // Unlike the system filters, a type absent from the list is rejected: only explicitly
            // selected family types pass, and a null FamilyTypes list rejects every typed element.
            bool hasSelectedTypes = tagSetting.FamilyTypes?.Where(x => x.Selected).Any(x => x.Id == element.GetTypeId().GetIDValue()) == true;
            if (!hasSelectedTypes)
                return false;
        }

        return true;
    }
}
