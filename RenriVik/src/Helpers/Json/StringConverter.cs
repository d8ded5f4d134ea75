using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVik.Helpers.Json
{
    /// <summary>
    /// Konwertuję tekst, który serwer może przysłać jako liczbę
    /// </summary>
    public class StringConverter : JsonConverter<string>
    {
        /// <summary>
        /// A string is read as it is and a number as its text; null never reaches here and stays
        /// null. Any other token throws JsonException.
        /// </summary>
        public override string Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            switch (reader.TokenType)
            {
                case JsonTokenType.String:
                    return reader.GetString();
                case JsonTokenType.Number:
                    return Encoding.UTF8.GetString(reader.ValueSpan.ToArray());
            }
            throw new JsonException();
        }

        public override void Write(Utf8JsonWriter writer, string value, JsonSerializerOptions options)
        {
            writer.WriteStringValue(value);
        }
    }
}
