/*
 * Same JSON shape as IFilterResult, but each item is wrapped in SearchItem and TItem is invariant.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace RalviNix.CopilotPlugin.Common;

public interface ISearchResult<TItem>
{
    [JsonProperty("totalItems")]
    int TotalItems { get; }

    [JsonProperty("items")]
    IEnumerable<SearchItem<TItem>> Items { get; }
}
