/*
 * Carries the per-category flag for manual preferred locations, copied from a tag-settings model;
 * a null model gives false.
 */
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Models;

public class CategorySettingModel
{
    public bool ManualPreferredLocations { get; set; }

    public CategorySettingModel()
    {
            
    }

    public CategorySettingModel(ElementCategoryTagSettingsModel model)
    {
        this.ManualPreferredLocations = model?.ManualPreferredLocations ?? false;
    }
}
