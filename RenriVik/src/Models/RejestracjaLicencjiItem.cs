/*
 * Holds one record of that response: three Guids, several text fields and one bool flag.
 */
using RenriVik.Helpers.Json;
using System;
using System.Text.Json.Serialization;

namespace RenriVik.Models
{
    public class RejestracjaLicencjiItem
    {   
        public System.Guid id { get; set; }
        public System.Guid idaplikacji { get; set; }
        public System.Guid idlicencji { get; set; }
        public string nazwasprzetu { get; set; }
        /// <summary>
        /// This flag is read and written through BoolConverter instead of the default bool
        /// handling.
        /// </summary>
        [JsonConverter(typeof(BoolConverter))]
        public bool czyprawidlowa { get; set; }
        public string rezultat { get; set; }
        public string id_ { get; set; }

    }
}
