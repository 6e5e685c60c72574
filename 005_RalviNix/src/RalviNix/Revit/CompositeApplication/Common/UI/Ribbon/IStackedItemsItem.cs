namespace RalviNix.Revit.CompositeApplication.Common.UI.Ribbon;

/// <summary>
/// Implemented by IPushButton, the items a stack holds.
/// </summary>
public interface IStackedItemsItem
{
}
