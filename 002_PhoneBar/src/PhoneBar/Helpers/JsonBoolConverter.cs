/*
 * Newtonsoft.Json converter for bool members: reading accepts a JSON boolean, integer or string,
 * and writing always emits a plain JSON boolean.
 */
using Newtonsoft.Json;
using System;

namespace PhoneBar.Helpers
{
    /// <summary>
    /// Reads a boolean the server sends as true/false, 1/0 or "true"/"1".
    /// </summary>
    public class JsonBoolConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(bool);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            switch (reader.TokenType)
            {
                case JsonToken.Boolean:
                    return (bool)reader.Value;
                case JsonToken.Integer:
                    // Any nonzero integer is true: 2 and -1 give true, and 0 gives false.
                    return Convert.ToInt64(reader.Value) != 0;
                case JsonToken.String:
                    string value = ((string)reader.Value).Trim();
                    // After trimming, only "1" or a case-insensitive "true" is true, so " TRUE "
                    // gives true while "yes" or "0" gives false.
                    return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
                default:
                    // Null, floats such as 1.0, and any other token read as false.
                    return false;
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue((bool)value);
        }
    }
}
