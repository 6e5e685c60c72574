using RalviNix.Revit.CompositeApplication.Common.UI.Ribbon;

namespace RalviNix.Revit.CompositeApplication.Common.UI;

/// <summary>
/// TBack is the builder to return to, so AddPanel ends this panel and resumes the caller's chain.
/// </summary>
public interface IPanelBuilder<out TBack>
{
    bool IsDynamicPanel { get; }

    int? TotalVisibleItems { get; }
    
    IPushButtonBuilder<IPanelBuilder<TBack>> Button(string title);

    /// <summary>
    /// Adds a separator to be shown on the ribbon panel
    /// </summary>
    IPanelBuilder<TBack> AddSeparator();

    IStackedItemsBuilder<IPanelBuilder<TBack>> StackedItems();

    TBack AddPanel();
}
