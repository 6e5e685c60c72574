namespace RalviNix.SmartAnnotation.TagAlternateFilter
{
    using RalviNix.SmartAnnotation.ElementTagFilter;
    using RalviNix.SmartAnnotation.Extensions;
    using RalviNix.SmartAnnotation.Models;
    using RalviNix.SmartAnnotation.Models.Graph;
    using RalviNix.SmartAnnotation.Properties;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.Revit.DB;

    /// <summary>
    /// Passes only nodes at the first or last position of the run after the run is narrowed to the
    /// tagged category.
    /// </summary>
    internal class StartEndRouteAlternateFilter : ITagAlternateFilter
    {
        private readonly List<IGraphNode> _run;
        private readonly List<IElementTagFilter> _elementTagFilters;

        /// <summary>
        /// Name of the filter
        /// </summary>
        public string Name => Resources.StartEndRouteAlternateFilterTitle;

        /// <summary>
        /// Constructor to add default filter of runs and elementTagFilters
        /// </summary>
        /// <param name="run">retrieve the default lst</param>
        /// <param name="elementTagFilters">retrieve the default etf</param>
        public StartEndRouteAlternateFilter(List<IGraphNode> run, List<IElementTagFilter> elementTagFilters)
        {
            _run = run;
            _elementTagFilters = elementTagFilters;
        }

        /// <summary>
        /// Method to allow alternate element tag
        /// </summary>
        /// <param name="tag">retrieve tag</param>
        /// <param name="node">retrive node</param>
        /// <param name="tagSettings">tagSettings</param>
        public AlternateFilterResult AllowElement(ITagProxy tag, IGraphNode node, TagSettingModel tagSettings)
        {
            // Off in the settings means the filter takes no part in the decision.
            if (!tagSettings.AlternateStartEndRoute)
            {
                return new AlternateFilterResult(AlternateFilterState.Skip);
            }

            // A node with no direction is dropped from the filtered run, so it could never count
            // as an end and is failed here with its own message.
            if (node.Direction == null)
            {
                return new AlternateFilterResult(AlternateFilterState.Fail, Strings.UnknownPipeOrientationError);
            }

            // Get the run with filtered element
            var run = _run.Where(x => (long)x.Element.Category.ToBuiltInCategory() == tagSettings.ElementCategoryId)
                .Where(x => x.Element.Location is LocationCurve)
                .Where(x => x.Direction != null)
                .Where(x => _elementTagFilters.TrueForAll(s => s.AllowElement(x.Element, tagSettings)))
                .ToList();

            // Find the index of this node in the run
            int runIndex = run.IndexOf(node);

            // Check if it's an end node (first or last in the run)
            bool isEndNode = (runIndex == 0) || (runIndex == run.Count - 1);

            // It's not a start or end node
            if (!isEndNode)
            {
                // A node missing from the filtered run gets index -1 and fails here too, unless
                // the filtered run has no nodes, since -1 then equals Count - 1 and it passes.
                return new AlternateFilterResult(AlternateFilterState.Fail, $"{Strings.NotAtRunStartEndDetail} (Index: {runIndex}/{run.Count - 1})");
            }

            return new AlternateFilterResult(AlternateFilterState.Pass);
        }
    }
}
