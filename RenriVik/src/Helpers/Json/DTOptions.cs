using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVik.Helpers.Json
{
    /// <summary>
    /// Opcje dla składni JSON dla porpawnej zamiany dat
    /// </summary>
    public static class DTOptions
    {
        /// <summary>
        /// Zwraca opcje dla DateTime
        /// </summary>
        /// <returns></returns>
        public static JsonSerializerOptions DateTime()
        {
            // A new options object is built on every call, so settings here never leak between
            // callers; each call holds only one converter.
            return new JsonSerializerOptions()
            {
                Converters = { new DateTimeConverter() }
            };
        }
        /// <summary>
        /// Zwraca opcję dla Date
        /// </summary>
        /// <returns></returns>
        public static JsonSerializerOptions Date()
        {
            return new JsonSerializerOptions()
            {
                Converters = { new DateConverter() }
            };
        }
        /// <summary>
        /// Zwraca opcję dla Time
        /// </summary>
        /// <returns></returns>
        public static JsonSerializerOptions Time()
        {
            return new JsonSerializerOptions()
            {
                Converters = { new TimeConverter() }
            };
        }
    }
}
