/*
 * Paged result shape with a total count and an item sequence, serialized as totalItems and items;
 * covariant in TItem.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace RalviNix.CopilotPlugin.Common;

public interface IFilterResult<out TItem>
{
    [JsonProperty("totalItems")]
    int TotalItems { get; }

    [JsonProperty("items")]
    IEnumerable<TItem> Items { get; }
}
