namespace RalviNix.SmartAnnotation.TagAlternateFilter
{
    using RalviNix.SmartAnnotation.Models;
    using RalviNix.SmartAnnotation.Models.Graph;
    using RalviNix.SmartAnnotation.Properties;
    using System.Collections.Generic;
    using Autodesk.Revit.DB;

    /// <summary>
    /// Repeats a tag every AlternateDistance elements of a run: the first element of the tag
    /// settings passes, then every AlternateDistance-th one after it. Off when the distance is 0.
    /// </summary>
    internal class ElementCountAlternateFilter : ITagAlternateFilter
    {
        private readonly Dictionary<TagSettingModel, int> _counts = new Dictionary<TagSettingModel, int>();

        /// <summary>
        /// A filter lives for one run in the given view, so counting starts again on each run.
        /// </summary>
        public ElementCountAlternateFilter(View view)
        {
        }

        public string Name => Resources.ElementCountAlternateFilterTitle;

        public AlternateFilterResult AllowElement(ITagProxy tag, IGraphNode node, TagSettingModel tagSettings)
        {
            if (tagSettings.AlternateDistance <= 0)
            {
                return new AlternateFilterResult(AlternateFilterState.Skip);
            }

            _counts.TryGetValue(tagSettings, out var count);
            _counts[tagSettings] = count + 1;
            return count % tagSettings.AlternateDistance == 0
                ? new AlternateFilterResult(AlternateFilterState.Pass)
                : new AlternateFilterResult(AlternateFilterState.Fail, $"{Resources.ElementCountAlternateFilterTitle} ({count % tagSettings.AlternateDistance}/{tagSettings.AlternateDistance})");
        }
    }
}
