using System;
using System.Collections.Generic;

using Autodesk.Revit.UI;

using RalviNix.Revit.CompositeApplication.Common.UI.Ribbon;

namespace RalviNix.Revit.CompositeApplication.Common.UI;

/// <remarks>
/// Create a RibbonManager service so we can separate ribbon logic from the application.
/// </remarks>
public interface IRibbonManager
{
    /// <summary>
    /// Find returns object, so callers cast the result to the ribbon item type they expect.
    /// </summary>
    object Find(Guid id);

    void LoadDynamicRibbon();

    /// <summary>
    /// Dynamic items are removed by Guid, so only items given an id can be removed.
    /// </summary>
    void RemoveDynamicItem(Guid id);

    IPanelBuilder<IRibbonManager> Panel(string title);

    /// <summary>
    /// totalVisibleItems is optional, and null leaves the visible count unset.
    /// </summary>
    IPanelBuilder<IRibbonManager> DynamicPanel(string title, int? totalVisibleItems = null);

    ITabBuilder<IRibbonManager> Tab(string title);

    /// <summary>
    /// Retrieves the list of <see cref="PushButton"/> objects added to a Revit panel.
    /// </summary>
    /// <remarks>
    /// This method returns button references only for panels defined with a ribbon layout XML file.
    /// It does not return buttons from panels built using the <see cref="IPanelBuilder{IRibbonManager}"/> interface.
    /// </remarks>
    IEnumerable<PushButton> GetPanelPushButtons(string panelName);

    /// <summary>
    /// Retrieves the list of <see cref="PushButton"/> objects corresponding to a specific command name.
    /// </summary>
    /// <remarks>
    /// This method is useful for retrieving buttons associated with a specific command from panels defined using a ribbon layout XML file.
    /// It does not return buttons from panels built using the <see cref="IPanelBuilder{IRibbonManager}"/> interface.
    /// </remarks>
    IEnumerable<PushButton> GetCommandPushButtons(string commandName);
}
