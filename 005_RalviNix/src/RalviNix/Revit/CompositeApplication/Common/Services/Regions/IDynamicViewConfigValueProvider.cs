namespace RalviNix.Revit.CompositeApplication.Common.Services.Regions;

/// <summary>
/// Dynamic value provider is only supported for properties with object type.
/// </summary>
public interface IDynamicViewConfigValueProvider
{
    object Get(string valueName);
}
