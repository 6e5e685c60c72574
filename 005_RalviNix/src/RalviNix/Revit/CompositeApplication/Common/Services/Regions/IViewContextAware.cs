namespace RalviNix.Revit.CompositeApplication.Common.Services.Regions;

/// <summary>
/// Implementor will be notified when context is changed.
/// </summary>
public interface IViewContextAware
{
    void SetContext(object context);
}
