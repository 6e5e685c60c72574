/*
 * Serializable description of one symbol, under camelCase JSON names. It holds its own string Id
 * alongside a ReferenceId, names its category both by Guid and by name, and adds .NET and Revit
 * type names, a path string and an open dictionary of extra properties.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

namespace RalviNix.CopilotPlugin.Common.Services.Symbols;

public interface ISymbolItem
{
    [JsonProperty("referenceId")]
    string ReferenceId { get; }

    [JsonProperty("categoryId")]
    Guid CategoryId { get; }

    [JsonProperty("categoryName")]
    string CategoryName { get; }

    [JsonProperty("id")]
    string Id { get; }

    [JsonProperty("name")]
    string Name { get; }

    [JsonProperty("symbolType")]
    string SymbolType { get; }

    [JsonProperty("netType")]
    string NetType { get; }

    [JsonProperty("revitType")]
    string RevitType { get; }

    [JsonProperty("path")]
    string Path { get; }

    [JsonProperty("properties")]
    IDictionary<string, object> Properties { get; }
}
