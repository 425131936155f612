// Replacement for the simple-json library (not served by any package registry): only the members
// the game calls; parsing and writing hand on to System.Text.Json.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJson
{
    /// <summary>
    /// A JSON object: string keys in insertion order, values as built by the game or as parsed
    /// (JsonObject, JsonArray, string, long, double, bool or null).
    /// A missing key (or a null value) gives the type's default: 0, 0f or null.
    /// </summary>
    public class JsonObject : Dictionary<string, object>
    {
        public int GetInt(string key)
        {
            return Convert.ToInt32(GetLong(key));
        }

        /// <summary>
        /// Fractions are dropped (truncated toward zero), e.g. a stored 12.7 reads as 12.
        /// </summary>
        public long GetLong(string key)
        {
            object value = AsNumber(Find(key));
            if (value == null)
            {
                return 0;
            }
            if (value is float || value is double || value is decimal)
            {
                value = Math.Truncate(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            }
            return Convert.ToInt64(value, CultureInfo.InvariantCulture);
        }

        public float GetFloat(string key)
        {
            object value = AsNumber(Find(key));
            return value == null ? 0f : Convert.ToSingle(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A string as it is; any other value as its JSON text; null for a missing key or null.
        /// </summary>
        public string GetString(string key)
        {
            object value = Find(key);
            if (value == null || value is string)
            {
                return (string)value;
            }
            return SimpleJson.SerializeObject(value);
        }

        public JsonObject GetJsonObject(string key)
        {
            return Find(key) as JsonObject;
        }

        public JsonArray GetJsonArray(string key)
        {
            return Find(key) as JsonArray;
        }

        public override string ToString()
        {
            return SimpleJson.SerializeObject(this);
        }

        private object Find(string key)
        {
            TryGetValue(key, out object value);
            return value;
        }

        // A numeric string counts as the number it spells.
        private static object AsNumber(object value)
        {
            if (value is string text)
            {
                if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out long whole))
                {
                    return whole;
                }
                return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            return value;
        }
    }

    public static class SimpleJson
    {
        private static readonly JsonWriterOptions WriterOptions = new JsonWriterOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };

        /// <summary>
        /// Objects come back as JsonObject, arrays as JsonArray, integral numbers that fit as long,
        /// other numbers as double. Invalid JSON throws (JsonException); a JSON value of another
        /// kind than T throws InvalidCastException; the JSON text "null" gives null.
        /// </summary>
        public static T DeserializeObject<T>(string json)
        {
            return (T)DeserializeObject(json);
        }

        public static object DeserializeObject(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return Read(document.RootElement);
            }
        }

        public static string SerializeObject(object value)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, WriterOptions))
                {
                    Write(writer, value);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static object Read(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonObject obj = new JsonObject();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        obj[property.Name] = Read(property.Value);
                    }
                    return obj;
                case JsonValueKind.Array:
                    JsonArray array = new JsonArray(element.GetArrayLength());
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        array.Add(Read(item));
                    }
                    return array;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    if (element.TryGetInt64(out long whole))
                    {
                        return whole;
                    }
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        private static void Write(Utf8JsonWriter writer, object value)
        {
            switch (value)
            {
                case null:
                    writer.WriteNullValue();
                    break;
                case string text:
                    writer.WriteStringValue(text);
                    break;
                case bool flag:
                    writer.WriteBooleanValue(flag);
                    break;
                // Shortest round-trip text, so 0.7f is written as 0.7 and reads back as 0.7f.
                case float single:
                    writer.WriteRawValue(single.ToString("R", CultureInfo.InvariantCulture));
                    break;
                case double number:
                    writer.WriteRawValue(number.ToString("R", CultureInfo.InvariantCulture));
                    break;
                case sbyte or byte or short or ushort or int or uint or long or ulong or decimal:
                    writer.WriteRawValue(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
                    break;
                case IDictionary dictionary:
                    writer.WriteStartObject();
                    foreach (DictionaryEntry entry in dictionary)
                    {
                        writer.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                        Write(writer, entry.Value);
                    }
                    writer.WriteEndObject();
                    break;
                case IEnumerable items:
                    writer.WriteStartArray();
                    foreach (object item in items)
                    {
                        Write(writer, item);
                    }
                    writer.WriteEndArray();
                    break;
                default:
                    writer.WriteStringValue(Convert.ToString(value, CultureInfo.InvariantCulture));
                    break;
            }
        }
    }
}
