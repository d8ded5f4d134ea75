/*
 * Converts JSON values to bool and back. True and false tokens map directly, strings go through
 * bool.TryParse, and any nonzero number counts as true. Writing emits the number 1 or 0 rather
 * than a JSON boolean.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVik.Helpers.Json
{
    /// <summary>
    /// Konwertuję wartości logiczne w porównaniu
    /// </summary>
    public class BoolConverter : JsonConverter<bool>
    {
        public override bool Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            switch (reader.TokenType)
            {
                case JsonTokenType.True:
                    return true;
                case JsonTokenType.False:
                    return false;
                case JsonTokenType.String:
                    // Accepts text such as "true" or "False" in any case; any other string,
                    // including "1", raises JsonException.
                    if (!bool.TryParse(reader.GetString(), out bool b))
                    {
                        throw new JsonException();
                    }
                    return b;
                case JsonTokenType.Number:
                    // A value of 0 gives false and 5 gives true. A value of 0.5 fails the long
                    // read, so it goes through the double path and gives true.
                    if (reader.TryGetInt64(out long l))
                    {
                        return Convert.ToBoolean(l);
                    }
                    if (reader.TryGetDouble(out double d))
                    {
                        return Convert.ToBoolean(d);
                    }
                    return false;
            }
            // Null, arrays and objects end here with JsonException.
            throw new JsonException();
        }

        public override void Write(Utf8JsonWriter writer, bool value, JsonSerializerOptions options)
        {
            if (value)
            {
                writer.WriteNumberValue(1);
            }
            else
            {
                writer.WriteNumberValue(0);
            }
        }
    }
}
