using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Managers;
using System.Collections.Generic;
using System.Linq;
using RalviNix.SmartAnnotation.Models.Graph;

namespace RalviNix.SmartAnnotation.Models;

/// <summary>
/// Represent the settings made by the user.
/// </summary>
class AnnotationContext
{
    /// <summary>
    /// Gets list of selected elements to annotate.
    /// </summary>
    public IList<LinkElement> SelectedElements { get; init; }

    /// <summary>
    /// Gets list of selected elements IDs to annotate.
    /// </summary>
    public IList<LinkElementId> SelectedElementsId =>
        SelectedElements.Select(t => t.Id)
            .ToList();

    /// <summary>
    /// Gets the filter of visible elements.
    /// </summary>
    public VisibleElementsFilter ElementsFilter { get; init; }

    /// <summary>
    /// Gets list of graphs to process.
    /// </summary>
    public IList<GraphRun<IGraphNode>> GraphRuns { get; init; }

    /// <summary>
    /// Gets the setting for each element.
    /// </summary>
    public SettingTemplateModel SettingTemplate { get; init; }

    /// <summary>
    /// Init-only values fixed when the context is built, so a run cannot switch action or mode
    /// midway.
    /// </summary>
    public AnnotationJobAction AnnotationJobAction { get; init; }

    public ArrangementMode ArrangementMode { get; init; }
}
