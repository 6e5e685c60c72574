/*
 * Lets a tag take the alternate only when its text differs from the text last recorded for its tag
 * type. The remembered texts last as long as the filter instance, so results depend on call order.
 */
namespace RalviNix.SmartAnnotation.TagAlternateFilter
{
    using RalviNix.SmartAnnotation.Extensions;
    using RalviNix.SmartAnnotation.Models;
    using RalviNix.SmartAnnotation.Models.Graph;
    using RalviNix.SmartAnnotation.Properties;
    using System;
    using System.Collections.Generic;

    internal class TagTextAlternateFilter : ITagAlternateFilter
    {
        /// <summary>
        /// Keyed by tag type id, not tag id, so all tags of one type share one remembered text.
        /// </summary>
        private readonly Dictionary<long, string> _tagValues;
        /// <summary>
        /// Name of the filter
        /// </summary>
        public string Name => Resources.TagTextAlternateFilterTitle;

        /// <summary>
        /// Constructor
        /// </summary>
        public TagTextAlternateFilter() => _tagValues = new Dictionary<long, string>();

        /// <summary>
        /// Allow alternate tag
        /// </summary>
        /// <param name="tag">retrieve tag</param>
        /// <param name="node">retrieve node</param>
        /// <param name="tagSettings">tagSettings</param>
        public AlternateFilterResult AllowElement(ITagProxy tag, IGraphNode node, TagSettingModel tagSettings)
        {
            if (!tagSettings.AlternateTagText)
            {
                return new AlternateFilterResult(AlternateFilterState.Skip);
            }

            var tagTypeId = tag.GetTypeId().GetIDValue();
            var tagText = tag.TagText;

            // The first sighting of a type, or a text that differs by ordinal comparison, is
            // recorded and passes; null after null counts as unchanged.
            if (!_tagValues.ContainsKey(tagTypeId) || !string.Equals(_tagValues[tagTypeId], tagText))
            {
                _tagValues[tagTypeId] = tagText;
                return new AlternateFilterResult(AlternateFilterState.Pass);
            }

            // Both values are equal here; FormatText shows null as "null" and an empty string as
            // "empty".
            return new AlternateFilterResult(AlternateFilterState.Fail, $"{Strings.TagTextUnchangedDetail} | {FormatText(tagText)} | {FormatText(_tagValues[tagTypeId])}");
        }

        private static string FormatText(string v) => string.IsNullOrEmpty(v) ? v == null ? "null" : "empty" : v;
    }
}
