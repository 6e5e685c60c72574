using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Properties;
using System.Linq;

namespace RalviNix.SmartAnnotation.ElementTagFilter;
/// <summary>
/// Represents a filter used to determine if an element belongs to a selected system type.
/// </summary>
internal class ElementSystemFilter : IElementTagFilter
{
    /// <summary>
    /// Checks if an element belongs to a specific system type.
    /// </summary>
    /// <param name="element">The element to check.</param>
    /// <param name="tagSetting">The tag settings to compare against.</param>
    /// <returns><c>true</c> if the element belongs to the specified system type, <c>false</c> otherwise.</returns>
    public bool AllowElement(Element element, TagSettingModel tagSetting)
    {
        // An empty or missing list means no system filtering is configured, so every element
        // passes.
        if (tagSetting.SystemTypes == null || !tagSetting.SystemTypes.Any())
            return true;
        if (element is MEPCurve mepCurve)
        {
            long elementSystemTypeId = mepCurve.MEPSystem?.GetTypeId().GetIDValue() ?? 0;

            // An element passes when its system type is selected, or when its type is not in the
            // list at all, so types added after the settings were saved are not hidden. An element
            // with no system maps to id 0 and follows the same rule.
            return tagSetting.SystemTypes.Where(x => x.Selected).Any(x => x.Id == elementSystemTypeId) ||
                   !tagSetting.SystemTypes.Any(x => x.Id == elementSystemTypeId);
        }

        // Non-MEP-curve elements are checked on both duct and pipe system parameters; a missing or
        // invalid id is folded to 0 so both sides compare the same way.
        long ductSystemId = element.get_Parameter(BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM)?.AsElementId()?.GetIDValue() ?? 0;
        if (ductSystemId <= 0)
            ductSystemId = 0;

        long pipeSystemId = element.get_Parameter(BuiltInParameter.RBS_PIPE_SYSTEM_TYPE_PARAM)?.AsElementId()?.GetIDValue() ?? 0;
        if (pipeSystemId <= 0)
            pipeSystemId = 0;

        // Both checks must pass, so a family on a deselected duct system is rejected even if its
        // pipe system is selected.
        return (tagSetting.SystemTypes.Where(x => x.Selected).Any(x => x.Id == ductSystemId) ||
                !tagSetting.SystemTypes.Any(x => x.Id == ductSystemId)) &&
               (tagSetting.SystemTypes.Where(x => x.Selected).Any(x => x.Id == pipeSystemId) ||
                !tagSetting.SystemTypes.Any(x => x.Id == pipeSystemId));
    }

    /// <summary>
    /// The name of the filter.
    /// </summary>
    public string Name { get; } = Resources.SystemTypeFilterTitle;
}
