/*
 * Serializable record of one changed item, with a numeric id, a name and the kind of change, under
 * camelCase JSON names.
 */
using RalviNix.CopilotPlugin.Common.Models.Converters;

using Newtonsoft.Json;

namespace RalviNix.CopilotPlugin.Common.Services.CodeRunner;

public interface ICodeRunnerDocumentChangeItem
{
    [JsonProperty("id")]
    long Id { get; }

    [JsonProperty("name")]
    string Name { get; }

    /// <summary>
    /// Written through EnumConverter instead of Json.NET's default enum handling.
    /// </summary>
    [JsonProperty("changeType")]
    [JsonConverter(typeof(EnumConverter))]
    CodeRunnerDocumentChangeType ChangeType { get; }
}
