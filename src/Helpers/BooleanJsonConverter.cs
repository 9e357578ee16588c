/*
 * A Json.NET converter for bool and bool? that accepts booleans, numbers and text, and writes a
 * plain JSON boolean.
 */
using System;
using Newtonsoft.Json;

namespace MobileApp.Helpers
{
    /// <summary>
    /// Reads booleans sent as true/false, as text ("true", "False") or as 0/1; writes true/false.
    /// </summary>
    public class BooleanJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType == typeof(bool) || objectType == typeof(bool?);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            switch (reader.TokenType)
            {
                case JsonToken.Null:
                    // JSON null stays null only for bool?, and a plain bool gets false.
                    return objectType == typeof(bool?) ? (object)null : false;
                case JsonToken.Integer:
                    // Any nonzero integer is true, so 2 and -1 both read as true.
                    return Convert.ToInt64(reader.Value) != 0;
                case JsonToken.String:
                    var text = reader.Value.ToString().Trim();
                    // Other text, such as "yes" or "0", reads as false instead of failing.
                    return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
                default:
                    return Convert.ToBoolean(reader.Value);
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => writer.WriteValue((bool)value);
    }
}
