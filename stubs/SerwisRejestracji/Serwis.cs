// Stand-in for the vendor's registration and licence REST service, which can't be had here.
// It answers rejestracjaaplikacji.php and RejestracjaLicencji.php as RenriVik's services call them,
// keeps its registrations in memory and, as a licence server's stand-in, always refuses a licence.
// Its JSON is written and read here, not through RenriVik's models, so that it checks the library.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace SerwisRejestracji;

public class Serwis
{
    const string FormatDaty = "yyyy-MM-dd HH:mm:ss";

    // Pola tekstowe aplikacji i licencji: serwis zastępczy nie zna aplikacji, więc są puste.
    static readonly string[] PolaTekstowe =
    {
        "aplnazwa", "aplproducent", "aplwersja", "aplwersjaserwer", "aplpomocemail", "aplpomoctelefon",
        "apldomena", "aplstronainstalki", "aplstronapomocy", "aplstronainstrukcji", "aplstronarejestracji",
        "aplstronainformacji", "iduzytkownika", "licencjobiorca"
    };

    class Rejestracja
    {
        public Guid id;
        public Guid idaplikacji;
        public string nazwasprzetu = "";
        public string hardwareid = "";
        public DateTime data;
    }

    readonly HttpListener listener = new HttpListener();
    readonly List<Rejestracja> rejestracje = new List<Rejestracja>();

    public Serwis(string prefiks)
    {
        listener.Prefixes.Add(prefiks);
    }

    public static void Main(string[] args)
    {
        new Serwis(args[0]).Start();
        Console.WriteLine("Serwis rejestracji (zastępczy) nasłuchuje na " + args[0]);
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start()
    {
        listener.Start();
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    Obsluz(listener.GetContext());
                }
            }
            catch (Exception) when (!listener.IsListening)
            {
            }
        }) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        listener.Close();
    }

    void Obsluz(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string plik = request.Url.Segments.Last();
        bool licencja = plik.Equals("RejestracjaLicencji.php", StringComparison.OrdinalIgnoreCase);
        if (!licencja && !plik.Equals("rejestracjaaplikacji.php", StringComparison.OrdinalIgnoreCase))
        {
            Odpowiedz(context, 404, "");
            return;
        }

        JsonElement cialo = default;
        if (request.HttpMethod == "POST" || request.HttpMethod == "PUT")
        {
            try
            {
                cialo = JsonDocument.Parse(new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd()).RootElement;
            }
            catch (JsonException)
            {
            }
            if (cialo.ValueKind != JsonValueKind.Object)
            {
                Odpowiedz(context, 400, "");
                return;
            }
        }
        Guid id = request.HttpMethod == "GET" || request.HttpMethod == "DELETE"
            ? (Guid.TryParse(request.QueryString["id"], out Guid g) ? g : Guid.Empty)
            : Identyfikator(cialo, "id");
        Rejestracja rejestracja = rejestracje.FirstOrDefault(r => r.id == id);
        if (request.HttpMethod == "POST" && !licencja)
        {
            rejestracja = new Rejestracja { id = Guid.NewGuid(), data = DateTime.Now };
            rejestracje.Add(rejestracja);
        }

        var bufor = new MemoryStream();
        using (var writer = new Utf8JsonWriter(bufor))
        {
            writer.WriteStartObject();
            writer.WriteStartArray("Items");
            int count = 0;
            switch (request.HttpMethod)
            {
                case "GET" when request.QueryString["id"] == null:
                    // Lista rejestracji stronami: limit i offset jak w RestBase.GetAsync(limit, offset)
                    int.TryParse(request.QueryString["offset"], out int offset);
                    IEnumerable<Rejestracja> strona = rejestracje.Skip(offset);
                    if (int.TryParse(request.QueryString["limit"], out int limit))
                    {
                        strona = strona.Take(limit);
                    }
                    foreach (Rejestracja r in strona)
                    {
                        ZapiszRejestracje(writer, r);
                    }
                    count = rejestracje.Count;
                    break;
                case "GET" when rejestracja != null:
                    ZapiszRejestracje(writer, rejestracja);
                    count = 1;
                    break;
                case "POST" when licencja:
                case "PUT" when licencja:
                    ZapiszOdmowe(writer, cialo);
                    count = 1;
                    break;
                case "POST":
                case "PUT" when rejestracja != null:
                    rejestracja.idaplikacji = Identyfikator(cialo, "idaplikacji");
                    rejestracja.nazwasprzetu = Tekst(cialo, "nazwasprzetu");
                    rejestracja.hardwareid = Tekst(cialo, "hardwareid");
                    ZapiszRejestracje(writer, rejestracja);
                    count = 1;
                    break;
                case "DELETE" when !licencja && rejestracja != null:
                    rejestracje.Remove(rejestracja);
                    break;
            }
            writer.WriteEndArray();
            writer.WriteNumber("Count", count);
            writer.WriteEndObject();
        }
        Odpowiedz(context, 200, Encoding.UTF8.GetString(bufor.ToArray()));
    }

    static void ZapiszRejestracje(Utf8JsonWriter writer, Rejestracja r)
    {
        string data = r.data.ToString(FormatDaty, CultureInfo.InvariantCulture);
        writer.WriteStartObject();
        writer.WriteString("id", r.id);
        writer.WriteString("idaplikacji", r.idaplikacji);
        // Rejestracja nigdy nie ma licencji: serwis zastępczy każdą odrzuca.
        writer.WriteString("idlicencji", Guid.Empty);
        writer.WriteString("datapoczatku", data);
        writer.WriteString("datakonca", data);
        writer.WriteString("nazwasprzetu", r.nazwasprzetu);
        writer.WriteNumber("czyprawidlowa", 0);
        writer.WriteNumber("typlicencji", 0);
        foreach (string pole in PolaTekstowe)
        {
            writer.WriteString(pole, "");
        }
        writer.WriteString("hardwareid", r.hardwareid);
        writer.WriteString("id_", r.id.ToString());
        writer.WriteEndObject();
    }

    static void ZapiszOdmowe(Utf8JsonWriter writer, JsonElement cialo)
    {
        writer.WriteStartObject();
        writer.WriteString("id", Identyfikator(cialo, "id"));
        writer.WriteString("idaplikacji", Identyfikator(cialo, "idaplikacji"));
        writer.WriteString("idlicencji", Identyfikator(cialo, "idlicencji"));
        writer.WriteString("nazwasprzetu", Tekst(cialo, "nazwasprzetu"));
        writer.WriteNumber("czyprawidlowa", 0);
        writer.WriteString("rezultat", "Licencja odrzucona");
        writer.WriteString("id_", "");
        writer.WriteEndObject();
    }

    static string Tekst(JsonElement cialo, string nazwa)
    {
        return cialo.TryGetProperty(nazwa, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : "";
    }

    static Guid Identyfikator(JsonElement cialo, string nazwa)
    {
        return Guid.TryParse(Tekst(cialo, nazwa), out Guid g) ? g : Guid.Empty;
    }

    static void Odpowiedz(HttpListenerContext context, int status, string json)
    {
        byte[] dane = Encoding.UTF8.GetBytes(json);
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(dane, 0, dane.Length);
        context.Response.Close();
    }
}
