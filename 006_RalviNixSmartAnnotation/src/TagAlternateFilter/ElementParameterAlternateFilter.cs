namespace RalviNix.SmartAnnotation.TagAlternateFilter
{
    using Autodesk.Revit.DB;
    using RalviNix.SmartAnnotation.Models;
    using RalviNix.SmartAnnotation.Models.Graph;
    using RalviNix.SmartAnnotation.Properties;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Passes an element when any watched parameter value differs from the one last recorded for
    /// the same tag id, so state persists across calls on one instance.
    /// </summary>
    internal class ElementParameterAlternateFilter : ITagAlternateFilter
    {
        /// <summary>
        /// Watchlist to store the parameter values per tag
        /// </summary>
        private readonly Dictionary<long, Dictionary<string, string>> _watchList = new Dictionary<long, Dictionary<string, string>>();

        /// <summary>
        /// Name of the filter
        /// </summary>
        public string Name => Resources.ElementParameterAlternateFilterTitle;

        /// <summary>
        /// Method to allow alternate element tag
        /// </summary>
        /// <param name="tag">retrieve tag</param>
        /// <param name="node">retrive node</param>
        /// <param name="tagSettings">tagSettings</param>
        public AlternateFilterResult AllowElement(ITagProxy tag, IGraphNode node, TagSettingModel tagSettings)
        {
            // Get alternate parameters from tag settings or use an empty list if null
            var alternateParameters = tagSettings.AlternateParameters ?? Enumerable.Empty<int>();
            // A null list counts as empty; with both lists empty the filter skips rather than
            // fails.
            var customParameters = tagSettings.CustomParameters ?? Enumerable.Empty<string>();

            if (!alternateParameters.Any() && !customParameters.Any())
                return new AlternateFilterResult(AlternateFilterState.Skip);

            var element = node.Element;
            // Checked before RefreshState runs, because the first UpdateWatchList call creates the
            // entry and would hide that this tag is new.
            var isNewTag = !_watchList.ContainsKey(tagSettings.TagId);

            bool anyChanged = false;
            var unchangedDetails = new List<string>();

            // Build a case-insensitive lookup once if we have custom parameters to resolve
            var customParamLookup = customParameters.Any() ? BuildCustomParamLookup(element) : null;

            void RefreshState(string key, string label, string currentValue)
            {
                // Empty and null are stored alike, so a value going from empty to null does not
                // count as a change.
                currentValue = string.IsNullOrEmpty(currentValue) ? null : currentValue;
                string previousValue = UpdateWatchList(tagSettings.TagId, key, currentValue);
                // A key never seen before returns null as previous, so a newly watched parameter
                // with a null current value counts as unchanged.
                if (previousValue != currentValue)
                    anyChanged = true;
                else
                    unchangedDetails.Add($"{label}: {FormatText(currentValue)} | {FormatText(previousValue)}");
            }

            foreach (int elementParameter in alternateParameters)
            {
                // Built-in and custom keys get different prefixes, so a custom name that matches a
                // built-in parameter number cannot collide with it.
                RefreshState($"{Strings.TypeProperty_Builtin_}{elementParameter}", LabelUtils.GetLabelFor((BuiltInParameter)elementParameter),
                    GetBuiltInParameterValue(element, (BuiltInParameter)elementParameter));
            }

            foreach (string customParamName in customParameters)
            {
                RefreshState($"{Strings.TypeProperty_Custom_}{customParamName}", customParamName, GetParamValue(customParamLookup, customParamName));
            }

            // Pass if any value changed or the tag is seen for the first time
            if (anyChanged || isNewTag)
                return new AlternateFilterResult(AlternateFilterState.Pass);

            // Reached only when every watched value equals its stored one, so each list entry
            // shows current then previous value.
            string detail = $"{Strings.UnchangedParametersMessage}\n{string.Join("\n", unchangedDetails)}";
            return new AlternateFilterResult(AlternateFilterState.Fail, detail);
        }

        /// <summary>
        /// Method to update the watch list
        /// </summary>
        /// <param name="tagId">retrieve tag Id</param>
        /// <param name="paramName">retrive parameter name</param>
        /// <param name="newValue">retrivel new value</param>
        /// <returns>the previously stored value, or null</returns>
        private string UpdateWatchList(long tagId, string paramName, string newValue)
        {
            // The first value for a tag is stored and null is returned, which RefreshState treats
            // as the previous value.
            if (!_watchList.TryGetValue(tagId, out var tagWatchList))
            {
                _watchList[tagId] = new Dictionary<string, string> { { paramName, newValue } };
                return null;
            }

            tagWatchList.TryGetValue(paramName, out string previousValue);
            // Always overwrites, so the next call compares against this element rather than the
            // first one seen.
            tagWatchList[paramName] = newValue;

            return previousValue;
        }

        /// <summary>
        /// Method to get the built in parameter value
        /// </summary>
        /// <param name="element">retrieve the current element</param>
        /// <param name="param">retrieve the builtInParameter</param>
        private string GetBuiltInParameterValue(Element element, BuiltInParameter param)
        {
            Parameter p = element.get_Parameter(param);
            // The formatted value with units is preferred; the raw string is used when no
            // formatted value exists.
            return p?.AsValueString() ?? p?.AsString();
        }

        /// <summary>
        /// Builds a case-insensitive lookup of the element's parameters by name.
        /// User-created parameters (BuiltInParameter = -1) replace other parameters of the same name.
        /// </summary>
        private static Dictionary<string, Parameter> BuildCustomParamLookup(Element element)
        {
            var lookup = new Dictionary<string, Parameter>(StringComparer.OrdinalIgnoreCase);
            foreach (Parameter p in element.Parameters)
            {
                string name = p.Definition.Name;
                bool isUserParam = p.Definition is InternalDefinition id
                                   && id.BuiltInParameter == BuiltInParameter.INVALID;
                // With a name that appears more than once, the first parameter wins unless a later
                // one is user-created and the stored one is not.
                if (!lookup.TryGetValue(name, out Parameter existing))
                {
                    lookup[name] = p;
                }
                else if (isUserParam)
                {
                    bool existingIsUserParam = existing.Definition is InternalDefinition eid
                                               && eid.BuiltInParameter == BuiltInParameter.INVALID;
                    if (!existingIsUserParam)
                        lookup[name] = p;
                }
            }
            return lookup;
        }

        /// <summary>
        /// An unknown name yields null, which is then treated like an empty value.
        /// </summary>
        private static string GetParamValue(Dictionary<string, Parameter> lookup, string paramName)
        {
            if (!lookup.TryGetValue(paramName, out Parameter p))
                return null;
            return p.AsValueString() ?? p.AsString();
        }

        /// <summary>
        /// Method to Format text
        /// </summary>
        /// <param name="v">the given parameter value</param>
        private static string FormatText(string v) => string.IsNullOrEmpty(v) ? v == null ? "null" : "empty" : v;
    }
}
