/*
 * Panel item holding stacked entries; IPushButton is one such entry type.
 */
namespace RalviNix.Revit.CompositeApplication.Common.UI.Ribbon;

public interface IStackedItems : IPanelItem
{
    IStackedItemsItem[] Items { get; }
}
