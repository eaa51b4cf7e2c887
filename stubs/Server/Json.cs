// Stand-in backend: the JSON forms the app reads. Most answers are JSON text sent again as a JSON string, which the
// app unwraps before parsing; DataSet answers are {"Table":[{column:value,...}]}.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Http;

namespace NortaTro.Server
{
    public static class Json
    {
        public static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            Converters = { new DoubleWithPoint() }
        };

        public static string Serialize(object value)
        {
            return JsonSerializer.Serialize(value, Options);
        }

        /// <summary>The answer body: a string answer sent as a JSON string, anything else as its JSON text in a JSON string.</summary>
        public static string Wrap(object answer)
        {
            return Serialize(answer as string ?? Serialize(answer));
        }

        /// <summary>DataSet JSON with one table named Table.</summary>
        public static Dictionary<string, object> DataSet(IEnumerable<object> rows)
        {
            return new Dictionary<string, object> { ["Table"] = rows.ToList() };
        }

        /// <summary>The {error, error_description} answer the app shows.</summary>
        public static IResult Refuse(string error, string description)
        {
            return Results.Json(new Dictionary<string, string> { ["error"] = error, ["error_description"] = description }, Options, statusCode: 400);
        }

        /// <summary>A property (any case) of a JSON object as text, whatever its JSON type; null when absent.</summary>
        public static string Text(JsonElement element, string name)
        {
            if (element.ValueKind != JsonValueKind.Object)
            {
                return null;
            }
            foreach (JsonProperty property in element.EnumerateObject())
            {
                if (string.Equals(property.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return property.Value.ValueKind switch
                    {
                        JsonValueKind.String => property.Value.GetString(),
                        JsonValueKind.Null => null,
                        _ => property.Value.GetRawText()
                    };
                }
            }
            return null;
        }

        /// <summary>A nested object (any case) of a JSON object; default when absent.</summary>
        public static JsonElement Object(JsonElement element, string name)
        {
            if (element.ValueKind == JsonValueKind.Object)
            {
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    if (string.Equals(property.Name, name, StringComparison.OrdinalIgnoreCase))
                    {
                        return property.Value;
                    }
                }
            }
            return default;
        }

        /// <summary>Writes 12 as 12.0, so that a DataTable column the app types from its first row is a Double.</summary>
        class DoubleWithPoint : JsonConverter<double>
        {
            public override double Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                return reader.TokenType == JsonTokenType.String ? double.Parse(reader.GetString(), CultureInfo.InvariantCulture) : reader.GetDouble();
            }

            public override void Write(Utf8JsonWriter writer, double value, JsonSerializerOptions options)
            {
                if (Math.Floor(value) == value && !double.IsInfinity(value))
                {
                    writer.WriteRawValue(value.ToString("0.0", CultureInfo.InvariantCulture));
                }
                else
                {
                    writer.WriteNumberValue(value);
                }
            }
        }
    }
}
