/*
 * Deserializes IReference values polymorphically: the JSON object's "type" field is looked up in a
 * map from each concrete IReference class's Type value to that class, and a new instance of the
 * match is filled from the same object.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using RalviNix.CopilotPlugin.Common.Models.ChatContexts;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RalviNix.CopilotPlugin.Common.Models.Converters;

/// <summary>
/// Reads an IReference as the class whose Type matches the "type" of the JSON object; writing is
/// left to the default serializer of the object's own class.
/// </summary>
public class ChatPromptReferenceConverter : JsonConverter
{
    /// <summary>
    /// Built on the first read and then reused, so assemblies loaded later are never scanned.
    /// </summary>
    private static Dictionary<string, Type>? _referenceTypes;

    public override bool CanWrite => false;

    public override bool CanConvert(Type objectType) => typeof(IReference).IsAssignableFrom(objectType);

    public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
        if (reader.TokenType == JsonToken.Null)
            return null;

        var jObject = JObject.Load(reader);
        var typeName = (string?)jObject.GetValue("type", StringComparison.OrdinalIgnoreCase);
        // The property name matches in any case, but the type value must match exactly; a missing
        // or unknown value throws.
        if (typeName == null || !GetReferenceTypes().TryGetValue(typeName, out var type))
            throw new JsonSerializationException($"Unknown reference type '{typeName}'.");

        var reference = Activator.CreateInstance(type);
        // Populate fills the new instance from a fresh reader over the loaded object, without
        // sending the object back through this converter.
        serializer.Populate(jObject.CreateReader(), reference);
        return reference;
    }

    public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer) =>
        throw new NotSupportedException();

    private static Dictionary<string, Type> GetReferenceTypes()
    {
        // Each candidate is created once through its parameterless constructor to read its Type;
        // classes sharing a Type keep the first found, and a null Type is left out.
        return _referenceTypes ??= AppDomain.CurrentDomain.GetAssemblies()
            .SelectMany(assembly =>
            {
                try { return assembly.GetTypes(); }
                catch (System.Reflection.ReflectionTypeLoadException exception) { return exception.Types.Where(t => t != null).Select(t => t!); }
            })
            .Where(t => typeof(IReference).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
            .Select(t => (Type: t, Name: ((IReference)Activator.CreateInstance(t)!).Type))
            .Where(t => t.Name != null)
            .GroupBy(t => t.Name)
            .ToDictionary(g => g.Key, g => g.First().Type);
    }
}
