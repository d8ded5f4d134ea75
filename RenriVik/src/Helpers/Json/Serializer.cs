using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVik.Helpers.Json
{
    /// <summary>
    /// Dostarcza metod do serializacji JSON.
    /// </summary>
    public static class Serializer
    {
        /// <summary>
        /// Zamienia obiekt na element tekstowy JSON zawierający elementy DateTime.
        /// </summary>
        /// <param name="items">Objekt do konwersji.</param>
        /// <returns>Obiekt JSON</returns>
        public static string ItemToJson(object items)
        {
            // Tworzenie obiektu JsonSerializerOptions, używając adaptera (Converter) i przekazując 
            // go w opcjach serializatora.
            return JsonSerializer.Serialize<object>(items, DTOptions.DateTime());
        }
        /// <summary>
        /// Zamienia obiekt na element tekstowy JSON zawierający elementy czasu.
        /// </summary>
        /// <param name="items">Objekt do konwersji.</param>
        /// <returns>Obiekt JSON</returns>
        public static string ItemToJsonTime(object items)
        {
            // Tworzenie obiektu JsonSerializerOptions, używając adaptera (Converter) i przekazując 
            // go w opcjach serializatora.
            return JsonSerializer.Serialize<object>(items, DTOptions.Time());
        }
        /// <summary>
        /// Zamienia obiekt na element tekstowy JSON zawierający elementy daty.
        /// </summary>
        /// <param name="items">Objekt do konwersji.</param>
        /// <returns>Obiekt JSON</returns>
        public static string ItemToJsonDate(object items)
        {
            // Tworzenie obiektu JsonSerializerOptions, używając adaptera (Converter) i przekazując 
            // go w opcjach serializatora.
            return JsonSerializer.Serialize<object>(items, DTOptions.Date());
        }
    }
}
