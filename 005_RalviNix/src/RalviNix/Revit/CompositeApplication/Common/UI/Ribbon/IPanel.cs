/*
 * Titled ribbon panel with items, a dynamic flag and an optional visible-item count.
 */
namespace RalviNix.Revit.CompositeApplication.Common.UI.Ribbon;

public interface IPanel : IRibbonItem, ITitledObject
{
    bool IsDynamicPanel { get; }

    int? TotalVisibleItems { get; }
    
    IPanelItem[] Items { get; }
}
