/*
 * Json.NET converter for double and nullable double that rounds values to the number of decimal
 * places given at construction when writing. When reading, it accepts integer or float tokens and
 * converts them with the invariant culture. Values whose JSON path starts with a prefix from the
 * string resources are written without rounding.
 */
using System;
using System.Globalization;
using App.Resources;
using Newtonsoft.Json;

namespace RalviNix.SmartAnnotation.RevitJsonModels.Converters;

public class DoublePrecisionConverter : JsonConverter
{
    private readonly int _decimalPlaces;

    public DoublePrecisionConverter(int decimalPlaces)
    {
        _decimalPlaces = decimalPlaces;
    }

    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(double) || objectType == typeof(double?);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        // Paths under the resource prefix keep full precision.
        if (writer.Path.StartsWith(StringResources.fD()))
        {
            writer.WriteValue(value);
            return;
        }

        if (value is double doubleValue)
        {
            // Math.Round rounds midpoints to even by default: with 2 places, 1.23456 becomes 1.23
            // and 0.125 becomes 0.12.
            writer.WriteValue(Math.Round(doubleValue, _decimalPlaces));
        }
        else
        {
            // Any value that is not a double is written as JSON null.
            writer.WriteNull();
        }
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        if (reader.TokenType == JsonToken.Null)
        {
            return null;
        }

        // Integer tokens are accepted as well, so 5 reads back as 5.0.
        if (reader.TokenType == JsonToken.Integer || reader.TokenType == JsonToken.Float)
        {
            return Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture);
        }

        // Strings and all other token kinds throw, so a quoted "1.5" is rejected.
        throw new JsonSerializationException(StringResources.fd());
    }
}
