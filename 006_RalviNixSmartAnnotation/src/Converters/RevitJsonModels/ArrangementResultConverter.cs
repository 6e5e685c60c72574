/*
 * Read-only Json.NET converter that builds the concrete subclass for each JSON object typed as the
 * abstract ArrangementResult. It loads the whole object, reads the type field named by a string
 * resource, and materializes it as DimensionResult, TagArrangementResult or ShapeResult; WriteJson
 * is never reached because CanWrite is false.
 */
using System;
using App.Resources;
using RalviNix.SmartAnnotation.RevitJsonModels.ResponseModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RalviNix.SmartAnnotation.Converters.RevitJsonModels;

public class ArrangementResultConverter : JsonConverter
{
    public override bool CanRead => true;
    public override bool CanWrite => false;

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        throw new NotImplementedException();
    }

    public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
        JObject jo = JObject.Load(reader);

        // A missing field or an unparseable value falls back to Tag, so an object with no type
        // field is read as a tag result.
        if (!Enum.TryParse(jo[StringResources.w()]?.ToString(), out ArrangementResultTypes resultType))
            resultType = ArrangementResultTypes.Tag;

        // Any parsed enum value other than these three throws, with a message from the string
        // resources.
        return resultType switch
        {
            ArrangementResultTypes.Dimension => jo.ToObject<DimensionResult>(),
            ArrangementResultTypes.Tag => jo.ToObject<TagArrangementResult>(),
            ArrangementResultTypes.Shape => jo.ToObject<ShapeResult>(),
            _ => throw new NotImplementedException(StringResources.fC())
        };
    }

    public override bool CanConvert(Type objectType)
    {
        // Only the abstract base type matches, so only members and list items declared as
        // ArrangementResult come through this converter.
        return objectType == typeof(ArrangementResult);
    }
}
