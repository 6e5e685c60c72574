namespace RalviNix.Revit.CompositeApplication.Common.Services.Regions;

/// <summary>
/// This pairs with IDynamicViewConfigValueProvider, whose Get supplies a dynamic value by name.
/// </summary>
public interface IViewConfigResolver
{
    /// <summary>
    /// Resolves view config value.
    /// Checks if value is dynamic value provider, then resolves the dynamic value.
    /// </summary>
    /// <param name="configName">The config name is configuration name used by consumer to config view. e.g. width/height for window.</param>
    /// <param name="configValue">The config value is configuration value.</param>
    object ResolveConfigValue(string configName, object configValue);
}
