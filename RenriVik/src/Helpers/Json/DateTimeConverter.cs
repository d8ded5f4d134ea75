using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVik.Helpers.Json
{
    /// <summary>
    /// Konwertuję datę z czasem w formacie yyyy-MM-dd HH:mm:ss
    /// </summary>
    public class DateTimeConverter : JsonConverter<DateTime>
    {
        /// <summary>
        /// Format zapisu daty, niezależny od ustawień regionalnych
        /// </summary>
        protected virtual string Format => "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// Reads only a string in Format; any other text or token throws JsonException.
        /// </summary>
        public override DateTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType == JsonTokenType.String &&
                DateTime.TryParseExact(reader.GetString(), Format, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d))
            {
                return d;
            }
            throw new JsonException();
        }

        public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options)
        {
            writer.WriteStringValue(value.ToString(Format, CultureInfo.InvariantCulture));
        }
    }
}
