/*
 * Bundles the inputs of one metadata extraction pass: the visibility filter, graph runs, elements
 * to export, old annotation ids, dimension groups, setting template, job action and arrangement
 * mode. Every property is init-only and fixed once the object is created, but the collections
 * themselves can still be changed.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Managers;
using RalviNix.SmartAnnotation.Models.Graph;

namespace RalviNix.SmartAnnotation.Models;

internal class MetadataExtractionContext
{
    public VisibleElementsFilter ElementsFilter { get; init; }
    public IList<GraphRun<IGraphNode>> GraphRuns { get; init; }
    public List<LinkElement> ElementsToExport { get; init; }
    public HashSet<ElementId> OldAnnotations { get; init; }
    public List<DimensionGroup> DimensionGroups { get; init; }
    public SettingTemplateModel SettingTemplate { get; init; }
    public AnnotationJobAction AnnotationJobAction { get; init; }
    public ArrangementMode ArrangementMode { get; init; }
}
