/*
 * Runs CadRejestracja, RejestracjaAplikacjiService and RestBase against the Serwis registration
 * service. Each test gets its own instance of the service on a free loopback port. The constructor
 * sets RestCadDefault.Url before starting the service, then reads the configuration and removes
 * the registry key and stored ids, so that no registration carries over between tests. Dispose
 * stops the service. Two tests stop it early to check what the client does with no server, or to
 * listen on the same URL themselves.
 */
using Microsoft.Win32;
using RenriVik.Helpers;
using RenriVik.Models;
using RenriVik.Service;
using SerwisRejestracji;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading.Tasks;
using Xunit;

namespace RenriVik.Tests;

// Każdy test ma własny serwis zastępczy na wolnym porcie pętli zwrotnej i czysty klucz w HKCU.
public class RejestracjaTests : IDisposable
{
    readonly Serwis serwis;

    public RejestracjaTests()
    {
        // Port 0 lets the system pick a free port. The listener is stopped at once so that Serwis
        // can bind it, although another process could take the port in between.
        TcpListener wolnyPort = new TcpListener(IPAddress.Loopback, 0);
        wolnyPort.Start();
        RestCadDefault.Url = "http://127.0.0.1:" + ((IPEndPoint)wolnyPort.LocalEndpoint).Port + "/";
        wolnyPort.Stop();
        serwis = new Serwis(RestCadDefault.Url);
        serwis.Start();

        CadConfig.OdczytajZPliku();
        TelekomConf.TelekomInit();
        CadConfig.CadTypeIDToRegName();
        Registry.CurrentUser.DeleteSubKeyTree(CadConfig.AplRegKey, false);
        CadConfig.IdRejestracji = CadConfig.IDLicencji = Guid.Empty;
    }

    public void Dispose()
    {
        serwis.Stop();
    }

    /// <summary>
    /// This returns the raw root object so that a test can read Count, which is the total number of
    /// registrations, separately from the page in Items.
    /// </summary>
    static async Task<JsonElement> Lista(int limit, int offset, Dictionary<string, string> queryParam)
    {
        return JsonDocument.Parse(await new RejestracjaAplikacjiService().GetAsync(limit, offset, queryParam)).RootElement;
    }

    [Fact]
    public async Task RejestracjaAplikacjiJestZapisanaIPonownieUzyta()
    {
        CadRejestracja rejestracja = new CadRejestracja();
        await rejestracja.RejestrujAplikacje();
        Guid id = CadConfig.IdRejestracji;
        Assert.NotEqual(Guid.Empty, id);
        using (RegistryKey key = Registry.CurrentUser.OpenSubKey(CadConfig.AplRegKey))
        {
            Assert.Equal(id.ToString(), key.GetValue("CadID"));
        }

        // Only the in-memory id is cleared. The second call returns the same id, and the service
        // still holds one registration, so the saved registration is reused instead of a second
        // one being added.
        CadConfig.IdRejestracji = Guid.Empty;
        await rejestracja.RejestrujAplikacje();

        Assert.Equal(id, CadConfig.IdRejestracji);
        Assert.Equal(1, (await Lista(0, 0, null)).GetProperty("Count").GetInt32());
    }

    [Fact]
    public async Task OdmowaLicencjiJestZapisana()
    {
        CadRejestracja rejestracja = new CadRejestracja();
        await rejestracja.RejestrujAplikacje();
        // The valid flag is saved as true first, so the false read afterwards must come from the
        // refusal.
        CadConfig.LicencjaCzyPrawidlowa = true;
        CadConfig.ZapiszzRejestr();

        await rejestracja.RejestrujLicencje(Guid.NewGuid());
        // A new licence id is set before WczytajRejestr, so Guid.Empty can only come from the
        // registry.
        CadConfig.IDLicencji = Guid.NewGuid();
        CadConfig.WczytajRejestr();

        Assert.Equal(Guid.Empty, CadConfig.IDLicencji);
        Assert.False(CadConfig.LicencjaCzyPrawidlowa);
    }

    [Fact]
    public async Task SerwisZmieniaIUsuwaRejestracje()
    {
        RejestracjaAplikacjiService rejapl = new RejestracjaAplikacjiService();
        RejestracjaAplikacjiItem rej = await rejapl.AddItemAsync(new RejestracjaAplikacjiItem { idaplikacji = CadConfig.IDAplikacji });
        rej.nazwasprzetu = "Stacja 1";

        Assert.Equal("Stacja 1", (await rejapl.UpdateItemAsync(rej)).nazwasprzetu);
        Assert.Equal("Stacja 1", (await rejapl.GetItemAsync(rej.id.ToString())).nazwasprzetu);

        Assert.True(await rejapl.DeleteItemAsync(rej.id.ToString()));
        // After deletion, the service returns no item, and GetItemAsync gives an item whose id is
        // Guid.Empty.
        Assert.Equal(Guid.Empty, (await rejapl.GetItemAsync(rej.id.ToString())).id);
    }

    [Fact]
    public async Task BezSerwisuGetItemAsyncDajePustyElement()
    {
        // With the service stopped, the request fails, and GetItemAsync still returns an empty
        // item instead of throwing.
        serwis.Stop();

        RejestracjaAplikacjiLicencjaItem item = await new RejestracjaAplikacjiService().GetItemAsync(Guid.NewGuid().ToString());

        Assert.Equal(Guid.Empty, item.id);
    }

    [Fact]
    public async Task WywolanieBezTokenuNieWysylaPoprzedniego()
    {
        // A plain listener on the same URL records the Authorization header of each request and
        // answers it by closing the response. The call with a token runs first, so the null
        // expected for the second call shows the earlier token is not reused.
        serwis.Stop();
        HttpListener nasluch = new HttpListener();
        nasluch.Prefixes.Add(RestCadDefault.Url);
        nasluch.Start();
        RestBase zTokenem = new RestBase();
        zTokenem.Settings(RestCadDefault.Url, "token", "rejestracjaaplikacji.php");
        RestBase bezTokenu = new RestBase();
        bezTokenu.Settings(RestCadDefault.Url, "", "rejestracjaaplikacji.php");
        List<string> naglowki = new List<string>();

        foreach (RestBase rest in new[] { zTokenem, bezTokenu })
        {
            Task<string> odpowiedz = rest.GetAsync();
            HttpListenerContext context = await nasluch.GetContextAsync();
            naglowki.Add(context.Request.Headers["Authorization"]);
            context.Response.Close();
            await odpowiedz;
        }
        nasluch.Close();

        Assert.Equal(new[] { "Bearer token", null }, naglowki);
    }

    [Fact]
    public async Task StronicowanieWysylaPodanyLimitIOffset()
    {
        RejestracjaAplikacjiService rejapl = new RejestracjaAplikacjiService();
        List<Guid> id = new List<Guid>();
        for (int i = 0; i < 3; i++)
        {
            id.Add((await rejapl.AddItemAsync(new RejestracjaAplikacjiItem())).id);
        }

        // The arguments ask for a limit of 1 and an offset of 1, while queryParam asks for a limit
        // of 9. One item, id[1], is expected because the offset skips the first registration and
        // the argument limit is the one that takes effect.
        JsonElement lista = await Lista(1, 1, new Dictionary<string, string> { { "limit", "9" } });

        Assert.Equal(3, lista.GetProperty("Count").GetInt32());
        Assert.Equal(1, lista.GetProperty("Items").GetArrayLength());
        Assert.Equal(id[1], lista.GetProperty("Items")[0].GetProperty("id").GetGuid());
    }
}
