using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Structure;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;
using System.Linq;
using RalviNix.SmartAnnotation.Properties;

namespace RalviNix.SmartAnnotation.ElementTagFilter;

/// <summary>
/// Represents a filter used to determine if a fabrication part belongs to a selected fabrication service.
/// </summary>
internal class FabricationServiceFilter : IElementTagFilter
{
    /// <summary>
    /// Checks if an element belongs to a specific fabrication service.
    /// </summary>
    /// <param name="element">The element to check.</param>
    /// <param name="tagSetting">The tag settings to compare against.</param>
    /// <returns><c>true</c> if the element belongs to the specified fabrication service, <c>false</c> otherwise.</returns>
    public bool AllowElement(Element element, TagSettingModel tagSetting)
    {
        // With no fabrication services configured, every element passes.
        if (tagSetting.FabricationSystemTypes == null || !tagSetting.FabricationSystemTypes.Any())
            return true;

        if (element is FabricationPart fabricationPart)
        {
            int elementServiceId = fabricationPart.ServiceId;

            // A part passes when its service is selected or not listed at all, so unknown services
            // are kept rather than hidden.
            return tagSetting.FabricationSystemTypes.Where(x => x.Selected).Any(x => x.Id == elementServiceId) ||
                   !tagSetting.FabricationSystemTypes.Any(x => x.Id == elementServiceId);
        }

        // Only fabrication parts are filtered; other elements always pass.
        return true;
    }

    /// <summary>
    /// The name of the filter.
    /// </summary>
    public string Name => Resources.FabricationServiceFilterTitle;
}
