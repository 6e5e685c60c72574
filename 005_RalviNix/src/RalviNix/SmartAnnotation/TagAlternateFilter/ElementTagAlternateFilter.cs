/*
 * Three alternate filters decide whether a tag is placed for a graph node, each answering Skip
 * when its setting is off, otherwise Pass or Fail with a readable reason. The parameter filter and
 * the tag-text filter keep values from earlier calls on the same instance, so a result depends on
 * which nodes that instance already saw and in what order. The parameter filter compares each
 * watched parameter with the value recorded at the previous call for the same TagId. The route
 * filter passes only the first or last qualifying node of a run. The text filter passes when a tag
 * type's text differs from the last text seen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Models.Graph;
using RalviNix.SmartAnnotation.Properties;

namespace RalviNix.SmartAnnotation.TagAlternateFilter
{
    /// <summary>
    /// Checks whether the element tag element has the value changed among the parameters
    /// whether it is build-in parameter or custom parameter
    /// </summary>
    class ElementParameterAlternateFilter : ITagAlternateFilter
    {
        /// <summary>
        /// Outer key is the tag settings' TagId; inner keys are prefixed "BI:" or "C:" names mapped
        /// to the last normalized value, where null stands for missing or empty.
        /// </summary>
        private readonly Dictionary<long, Dictionary<string, string>> _watchList =
            new Dictionary<long, Dictionary<string, string>>();

        public string Name => Resources.ElementParameterAlternateFilterTitle;

        /// <summary>
        /// Every watched parameter is checked without stopping at the first change, so the watch
        /// list stays current for all of them.
        /// </summary>
        public AlternateFilterResult AllowElement(ITagProxy tag, IGraphNode node, TagSettingModel tagSettings)
        {
            // A null list in the settings counts as empty.
            IEnumerable<int> alternateParameters = tagSettings.AlternateParameters ?? Enumerable.Empty<int>();
            IEnumerable<string> alternateCustomParameters = tagSettings.CustomParameters ?? Enumerable.Empty<string>();

            if (!alternateParameters.Any() && !alternateCustomParameters.Any())
                return new AlternateFilterResult(AlternateFilterState.Skip, null);

            Element element = node.Element;
            // Read before any check, because CheckParameter registers the TagId on its first call.
            // As a result, the first node seen for a TagId always passes.
            bool isTagNotWatched = !_watchList.ContainsKey(tagSettings.TagId);
            bool anyChanged = false;
            List<string> unchangedDetails = new List<string>();

            // Lazy-built lookup for custom parameters, keyed by name.
            // Built once per call, only if there are custom parameters to check.
            var customParamLookup = alternateCustomParameters.Any()
                ? BuildCustomParamLookup(element)
                : null;

            // Check built-in parameters
            foreach (int builtInParam in alternateParameters)
            {
                // Prefixes keep a built-in id and a custom name from landing on the same
                // watch-list key.
                string labelForKey = "BI:" + builtInParam.ToString();
                string labelForReason = LabelUtils.GetLabelFor((BuiltInParameter)builtInParam);
                string currentValue = GetBuiltInParameterValue(element, (BuiltInParameter)builtInParam);
                CheckParameter(labelForKey, labelForReason, currentValue, tagSettings, ref anyChanged,
                    unchangedDetails);
            }

            // Check custom parameters — O(1) lookup per parameter instead of O(n)
            foreach (string customParam in alternateCustomParameters)
            {
                string labelForKey = "C:" + customParam;
                string currentValue = GetParamValue(customParamLookup, customParam);
                CheckParameter(labelForKey, customParam, currentValue, tagSettings, ref anyChanged, unchangedDetails);
            }

            // For example, if "Length" was "1200" last time and is "1500" now, anyChanged is true
            // and the node passes.
            if (anyChanged || isTagNotWatched)
                return new AlternateFilterResult(AlternateFilterState.Pass, null);

            return new AlternateFilterResult(AlternateFilterState.Fail,
                $"No parameter changed\n        · {string.Join("\n        · ", unchangedDetails)}");
        }

        /// <param name="labelForKey">Normalized key used for watchlist lookup — collision-safe.</param>
        /// <param name="labelForReason">Human-readable label shown in the report.</param>
        private void CheckParameter(
            string labelForKey,
            string labelForReason,
            string currentValue,
            TagSettingModel tagSettings,
            ref bool anyChanged,
            List<string> unchangedDetails)
        {
            // Empty and missing values are both stored as null, so a switch between them does not
            // count as a change.
            currentValue = string.IsNullOrEmpty (currentValue) ? null : currentValue;
            // Despite its name, newValue holds the value recorded before this call. The current
            // value is already stored when this returns.
            string newValue = UpdateWatchList(tagSettings.TagId, labelForKey, currentValue);

            // This is string value equality, so "100 mm" against "100 mm" counts as unchanged and
            // adds a detail line.
            if (newValue != currentValue)
            {
                anyChanged = true;
                return;
            }

            unchangedDetails.Add(
                $"`{labelForReason}`: Current={FormatText(currentValue)}, Previous={FormatText(newValue)}");
        }

        /// <returns>The previous value, or null if the element/parameter was not yet in the watchlist.</returns>
        private string UpdateWatchList(long tagId, string paramName, string newValue)
        {
            // The first parameter seen for a TagId creates the inner dictionary and reports no
            // previous value.
            if (!_watchList.TryGetValue(tagId, out Dictionary<string, string> paramValues))
            {
                _watchList[tagId] = new Dictionary<string, string> { { paramName, newValue } };
                return null;
            }

            // An unseen parameter leaves oldValue null. A non-null current value therefore counts
            // as a change.
            paramValues.TryGetValue(paramName, out string oldValue);
            paramValues[paramName] = newValue;
            return oldValue;
        }

        private string GetBuiltInParameterValue(Element element, BuiltInParameter param)
        {
            Parameter parameter = element.get_Parameter(param);
            // A missing parameter yields null. Otherwise the formatted value is preferred, with
            // the raw string as the fallback.
            return parameter?.AsValueString() ?? parameter?.AsString();
        }

        /// <summary>
        /// Builds a dictionary of all parameters on the element, keyed by parameter name.
        /// This turns repeated O(n) iteration into O(1) lookups for custom parameter checks.
        /// </summary>
        private static Dictionary<string, Parameter> BuildCustomParamLookup(Element element)
        {
            // Names match case-insensitively, so "Mark" and "mark" share one entry.
            var lookup = new Dictionary<string, Parameter>(StringComparer.OrdinalIgnoreCase);

            foreach (Parameter param in element.Parameters)
            {
                string name = param.Definition.Name;

                // A parameter counts as custom when its internal definition maps to no built-in
                // parameter.
                bool isCustom = param.Definition is InternalDefinition id &&
                                id.BuiltInParameter == BuiltInParameter.INVALID;

                // Already have a match — only overwrite if the existing entry is built-in
                // and the new one is not, so we always prefer the custom parameter on name collisions.
                if (!lookup.TryGetValue(name, out Parameter existing))
                {
                    lookup[name] = param;
                }
                else if (isCustom)
                {
                    // The first parameter with a given name is kept, unless it is built-in and a
                    // later one with that name is custom, in which case the custom one replaces
                    // it.
                    bool existingIsCustom = existing.Definition is InternalDefinition ed &&
                                            ed.BuiltInParameter == BuiltInParameter.INVALID;

                    if (!existingIsCustom)
                        lookup[name] = param;
                }
            }

            return lookup;
        }

        /// <returns>The parameter value, or null if not found.</returns>
        private static string GetParamValue(Dictionary<string, Parameter> lookup, string paramName)
        {
            // A name absent from the element yields null, which CheckParameter treats like an
            // empty value.
            if (!lookup.TryGetValue(paramName, out Parameter param))
                return null;

            return param.AsValueString() ?? param.AsString();
        }

        /// <summary>
        /// Format a text to compare
        /// </summary>
        /// <param name="v">Value</param>
        private static string FormatText(string v) => string.IsNullOrEmpty(v) ? (v == null ? "<null>" : "<empty>") : v;
    }

    /// <summary>
    /// Only pass in case Tag is a StartEndRoute type 
    /// and the element is the first or the last element of the run group
    /// </summary>
    class StartEndRouteAlternateFilter : ITagAlternateFilter
    {
        /// <summary>
        /// These are the run's nodes in order. Their position decides start and end.
        /// </summary>
        private readonly List<IGraphNode> _run;
        /// <summary>
        /// A run node counts only if every one of these filters allows its element.
        /// </summary>
        private readonly List<ElementTagFilter.IElementTagFilter> _elementTagFilters;

        public string Name => Resources.StartEndRouteAlternateFilterTitle;

        public StartEndRouteAlternateFilter(
            List<IGraphNode> run,
            List<ElementTagFilter.IElementTagFilter> elementTagFilters)
        {
            _run = run;
            _elementTagFilters = elementTagFilters;
        }

        public AlternateFilterResult AllowElement(ITagProxy tag, IGraphNode node, TagSettingModel tagSettings)
        {
            if (!tagSettings.AlternateStartEndRoute)
                return new AlternateFilterResult(AlternateFilterState.Skip, null);

            // A node without a direction fails outright.
            if (node.Direction == null)
                return new AlternateFilterResult(AlternateFilterState.Fail, "exclude riser element");

            // Only nodes with the tag's category, a curve location, a direction and acceptance by
            // all element filters are kept, and the run order is preserved.
            List<IGraphNode> filteredRun = _run
                .Where(x => x.Element.Category.ToBuiltInCategory() == tagSettings.ElementCategoryId)
                .Where(x => x.Element.Location is LocationCurve)
                .Where(x => x.Direction != null)
                .Where(x => _elementTagFilters.TrueForAll(s => s.AllowElement(x.Element, tagSettings)))
                .ToList();

            // For example, with 4 qualifying nodes, the node at position 2 fails with "Index=2,
            // expected 0 or 3", while positions 0 and 3 pass.
            int index = filteredRun.IndexOf(node);
            bool isStartOrEnd = index == 0 || index == filteredRun.Count - 1;

            return isStartOrEnd
                ? new AlternateFilterResult(AlternateFilterState.Pass, null)
                : new AlternateFilterResult(AlternateFilterState.Fail,
                    $"Index={index}, expected 0 or {filteredRun.Count - 1}");
        }
    }

    class TagTextAlternateFilter : ITagAlternateFilter
    {
        /// <summary>
        /// Keyed by tag type id, so every tag of one type shares one remembered text.
        /// </summary>
        private readonly Dictionary<long, string> _tagValues;

        public string Name => Resources.TagTextAlternateFilterTitle;

        public TagTextAlternateFilter()
        {
            _tagValues = new Dictionary<long, string>();
        }

        public AlternateFilterResult AllowElement(ITagProxy tag, IGraphNode node, TagSettingModel tagSettings)
        {
            if (!tagSettings.AlternateTagText)
                return new AlternateFilterResult(AlternateFilterState.Skip, null);

            long tagTypeId = tag.GetTypeId().GetIDValue();
            string newText = tag.TagText;

            // An unseen type, or text that differs from the stored text, passes and replaces the
            // stored text. The first tag of each type therefore always passes.
            if (!_tagValues.ContainsKey(tagTypeId) || !_tagValues[tagTypeId].Equals(newText))
            {
                _tagValues[tagTypeId] = newText;
                return new AlternateFilterResult(AlternateFilterState.Pass, null);
            }

            // Only repeated identical text for the same tag type reaches this failure.
            return new AlternateFilterResult(AlternateFilterState.Fail,
                $"Current={FormatText(newText)}, Previous={FormatText(_tagValues[tagTypeId])}");
        }

        private static string FormatText(string v) => string.IsNullOrEmpty(v) ? (v == null ? "<null>" : "<empty>") : v;
    }
}
