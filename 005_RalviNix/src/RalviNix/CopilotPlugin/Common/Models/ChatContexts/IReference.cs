/*
 * Chat prompt reference told apart by a Type string; Json.NET routes it through
 * ChatPromptReferenceConverter.
 */
using RalviNix.CopilotPlugin.Common.Models.Converters;

using Newtonsoft.Json;

namespace RalviNix.CopilotPlugin.Common.Models.ChatContexts;

[JsonConverter(typeof(ChatPromptReferenceConverter))]
public interface IReference
{
    string Type { get; }
}
