/*
 * Bundles a visible-element filter, graph runs, elements to export, a set of old annotation ids,
 * dimension groups, the setting template, job action and arrangement mode.
 */
using RalviNix.SmartAnnotation.Managers;
using RalviNix.SmartAnnotation.Models.Graph;

namespace RalviNix.SmartAnnotation.Models
{
    internal class MetadataExtractionContext
    {
        public VisibleElementsFilter ElementsFilter { get; }
        public IList<GraphRun<IGraphNode>> GraphRuns { get; }
        public List<LinkElement> ElementsToExport { get; }
        /// <summary>
        /// A hash set, so each old annotation id is held once.
        /// </summary>
        public HashSet<Autodesk.Revit.DB.ElementId> OldAnnotations { get; }
        public List<DimensionGroup> DimensionGroups { get; }
        public SettingTemplateModel SettingTemplate { get; }
        public AnnotationJobAction AnnotationJobAction { get; }
        public ArrangementMode ArrangementMode { get; }
    }
}
