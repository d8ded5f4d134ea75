/*
 * Defines the JSON shapes for the application-registration endpoint: an envelope with Items, Count
 * and status fields, and the registration item itself. The services read only Items[0] from the
 * envelope. RejestrujWSerwisie posts an item with id unset and takes the server's id from the
 * reply.
 */
using RenriVik.Helpers.Json;
using System;
using System.Text.Json.Serialization;

namespace RenriVik.Models;
//---------------------------------------------------------------------------------------------------------------

public class RejestracjaAplikacji
{
    public RejestracjaAplikacjiItem[] Items { get; set; }

    public int Count { get; set; }

    public string JsonError { get; set; }

    public string JsonDateTime { get; set; }

    public string JsonStatus { get; set; }

    public int JsonStatusCode { get; set; }

}

public class RejestracjaAplikacjiItem
{
    public Guid id { get; set; }
    public Guid idaplikacji  { get; set; }
    public string nazwasprzetu { get; set; }
    [JsonConverter(typeof(BoolConverter))]
    public bool czyprawidlowa { get; set; }
    [JsonConverter(typeof(StringConverter))]
    public string hardwareid { get; set; }
    public string id_ { get; set; }
}
