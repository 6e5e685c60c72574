namespace RalviNix.Revit.CompositeApplication.Common.UI.Ribbon;

/// <summary>
/// Implemented by IPushButton and IStackedItems, the items a panel holds.
/// </summary>
public interface IPanelItem
{
}
