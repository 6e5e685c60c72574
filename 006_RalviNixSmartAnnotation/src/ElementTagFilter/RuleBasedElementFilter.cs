using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Properties;
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.ElementTagFilter;

/// <summary>
/// Represents a rule-based element filter.
/// </summary>
internal class RuleBasedElementFilter : IElementTagFilter
{
    private readonly Document _document;
    private readonly Dictionary<long, ParameterFilterElement> _filtersCache;

    /// <summary>
    /// Gets the name of the filter.
    /// </summary>
    public string Name { get; } = Resources.GroupBoxRuleBasedFIlterHeaderTitle;

    /// <summary>
    /// Initializes a new instance of the <see cref="RuleBasedElementFilter"/> class.
    /// </summary>
    /// <param name="document">The Revit document.</param>
    public RuleBasedElementFilter(Document document)
    {
        _document = document;
        _filtersCache = new Dictionary<long, ParameterFilterElement>();
    }

    /// <summary>
    /// Determines whether a given element should be allowed based on the tag setting.
    /// </summary>
    /// <param name="element">The element to be checked.</param>
    /// <param name="tagSetting">The tag setting.</param>
    /// <returns>True if the element should be allowed, otherwise false.</returns>
    public bool AllowElement(Element element, TagSettingModel tagSetting)
    {
        // A missing filter or an id of zero or less means no rule filter is chosen, so every
        // element passes.
        var filterId = tagSetting.ElementFilter?.Id ?? 0;
        if (filterId <= 0)
            return true;

        var filter = LoadFilter(filterId);
        // If the saved filter cannot be loaded (deleted or not a parameter filter), elements are
        // allowed instead of all being rejected.
        return filter == null || filter.GetElementFilter()?.PassesFilter(element) != false;
    }

    /// <summary>
    /// Loads the Revit filter based on the given filter ID.
    /// </summary>
    /// <param name="filterId">The filter ID.</param>
    /// <returns>The loaded Revit filter.</returns>
    private ParameterFilterElement LoadFilter(long filterId)
    {
        try
        {
            // Loaded filters are cached per id for this instance's lifetime, so repeated checks
            // across many elements avoid a document lookup each time.
            if (_filtersCache.ContainsKey(filterId))
                return _filtersCache[filterId];

            // Failed lookups are not cached, so an invalid id is looked up again on every call.
            if (_document.GetElement(filterId.CreateElementId()) is not ParameterFilterElement filter || !filter.IsValidObject)
                return null;

            _filtersCache.Add(filterId, filter);
            return filter;
        }
        catch
        {
            return null;
        }
    }
}
