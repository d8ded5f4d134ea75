/*
 * Defines the JSON shape returned when a registration is fetched: an envelope whose first item
 * combines registration IDs, licence dates and type, and application contact data.
 * PobierzAplikacje copies most of these fields into CadConfig. It does not copy id, nazwasprzetu,
 * iduzytkownika, hardwareid or id_.
 */
using RenriVik.Helpers.Json;
using System;
using System.Text.Json.Serialization;

namespace RenriVik.Models;
//---------------------------------------------------------------------------------------------------------------

public class RejestracjaAplikacjiLicencje
{
    public RejestracjaAplikacjiLicencjaItem[] Items { get; set; }

    public int Count { get; set; }

    public string JsonError { get; set; }

    public string JsonDateTime { get; set; }

    public string JsonStatus { get; set; }

    public int JsonStatusCode { get; set; }

}

public class RejestracjaAplikacjiLicencjaItem
{
    public Guid id { get; set; }
    public Guid idaplikacji { get; set; }
    public Guid idlicencji { get; set; }
    /// <summary>
    /// Parsed with the DTOptions date settings that the services pass in. A property absent from
    /// the JSON stays DateTime.MinValue, and PobierzAplikacje copies that unchanged.
    /// </summary>
    public DateTime datapoczatku { get; set; }
    public DateTime datakonca { get; set; }
    public string nazwasprzetu { get; set; }
    [JsonConverter(typeof(BoolConverter))]
    public bool czyprawidlowa { get; set; }
    public string aplnazwa { get; set; }
    public string aplproducent { get; set; }
    public string aplwersja { get; set; }
    public string aplwersjaserwer { get; set; }
    public string aplpomocemail { get; set; }
    public string aplpomoctelefon { get; set; }
    public string apldomena { get; set; }
    public string aplstronainstalki { get; set; }
    public string aplstronapomocy { get; set; }
    public string aplstronainstrukcji { get; set; }
    public string aplstronarejestracji { get; set; }
    public string aplstronainformacji { get; set; }
    /// <summary>
    /// Ends up in CadConfig.LicencjaTyp and is stored in the registry as an int value.
    /// </summary>
    public int typlicencji { get; set; }
    public string iduzytkownika { get; set; }
    public string licencjobiorca { get; set; }
    [JsonConverter(typeof(StringConverter))]
    public string hardwareid { get; set; }
    public string id_ { get; set; }
}
