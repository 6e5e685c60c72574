/*
 * Builds a tab of static or dynamic panels; DynamicPanel's visible count defaults to null, and
 * AddTab returns the TBack parent builder.
 */
using RalviNix.Revit.CompositeApplication.Common.UI.Ribbon;

namespace RalviNix.Revit.CompositeApplication.Common.UI;

public interface ITabBuilder<out TBack>
{
    IPanelBuilder<ITabBuilder<TBack>> Panel(string title);

    IPanelBuilder<ITabBuilder<TBack>> DynamicPanel(string title, int? totalVisibleItems = null);

    TBack AddTab();
}
