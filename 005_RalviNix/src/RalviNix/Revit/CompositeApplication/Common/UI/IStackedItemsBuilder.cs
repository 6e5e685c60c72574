/*
 * Builds a stack of buttons; AddStackedItems returns the parent builder, and TotalVisibleItems
 * returns void, so it cannot be chained.
 */
namespace RalviNix.Revit.CompositeApplication.Common.UI;

public interface IStackedItemsBuilder<out TBack>
{
    void TotalVisibleItems(int count);

    IPushButtonBuilder<IStackedItemsBuilder<TBack>> Button(string title);

    TBack AddStackedItems();
}
