/*
 * Serializable category descriptor: Guid id, plural and singular titles and an icon string, under
 * camelCase JSON names.
 */
using System;

using Newtonsoft.Json;

namespace RalviNix.CopilotPlugin.Common.Services.Symbols;

public interface ISymbolCategory
{
    [JsonProperty("id")]
    Guid Id { get; }

    [JsonProperty("title")]
    string Title { get; }

    [JsonProperty("singularTitle")]
    string SingularTitle { get; }

    [JsonProperty("icon")]
    string Icon { get; }
}
