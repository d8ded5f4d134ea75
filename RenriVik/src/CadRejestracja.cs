/*
 * Drives licence registration against the web service and keeps CadConfig in step with it.
 * RejestrujAplikacje is the entry point: it builds the registry key and loads saved values. When
 * no registration ID is stored, it registers this installation. It then refreshes licence data
 * from the service and saves it. RejestrujLicencje attaches a licence to the current registration
 * and then refreshes and saves the same way. All methods exchange data through CadConfig's static
 * properties rather than return values.
 */
using RenriVik.Models;
using RenriVik.Service;
using System;
using System.Threading.Tasks;

namespace RenriVik;

//-----------------------------------------------------------------------------------------------------------------------------------

public class CadRejestracja
{
    public async Task RejestrujAplikacje()
    {
        // Authentication is set before any service object below is created.
        Helpers.RestCadDefault.SetAuth();

        // Must come before WczytajRejestr because it builds AplRegKey, which in turn needs
        // AplRegProducer and AplRegName to be set already.
        CadConfig.CadTypeIDToRegName();

        CadConfig.WczytajRejestr();
        // Guid.Empty after the load means no ID was stored, or the load failed at CadID. That is
        // handled as a first run: register, fetch, then persist. Otherwise only a refresh from the
        // service happens and nothing is written back.
        if (CadConfig.IdRejestracji == Guid.Empty)
        {
            await RejestrujWSerwisie();
            await PobierzAplikacje();
            CadConfig.ZapiszzRejestr();
        }
        else
        {
            await PobierzAplikacje();
        }
    }

    public async Task RejestrujWSerwisie()
    {
        if (CadConfig.IdRejestracji == Guid.Empty)
        {
            RejestracjaAplikacjiService rejapl = new RejestracjaAplikacjiService();
            RejestracjaAplikacjiItem rej = new RejestracjaAplikacjiItem
            {
                idaplikacji = CadConfig.IDAplikacji,
                czyprawidlowa = false,
                hardwareid = "",
                nazwasprzetu = ""
            };
            // On a failed request, AddItemAsync returns the item it was given, whose id is still
            // Guid.Empty. IdRejestracji then stays empty, the fetch below does nothing, and the
            // next start attempts registration again.
            rej = await rejapl.AddItemAsync(rej);
            CadConfig.IdRejestracji = rej.id;
            await PobierzAplikacje();
        }
    }

    public async Task PobierzAplikacje()
    {
        if (CadConfig.IdRejestracji != Guid.Empty)
        {
            RejestracjaAplikacjiService rejapl = new RejestracjaAplikacjiService();
            // A failed or empty response yields a blank item. Its defaults (Guid.Empty, false,
            // DateTime.MinValue, null strings) then overwrite every field below.
            var item = await rejapl.GetItemAsync(CadConfig.IdRejestracji.ToString());
            CadConfig.IDLicencji = item.idlicencji;
            CadConfig.IDAplikacji = item.idaplikacji;
            CadConfig.LicencjaCzyPrawidlowa = item.czyprawidlowa;
            CadConfig.LicencjaDataPoczatku = item.datapoczatku;
            CadConfig.LicencjaDataKonca = item.datakonca;
            CadConfig.LicencjaTyp = item.typlicencji;
            CadConfig.AplNazwa = item.aplnazwa;
            CadConfig.AplProducent = item.aplproducent;
            CadConfig.AplWersja = item.aplwersja;
            CadConfig.AplWersjaSerwer = item.aplwersjaserwer;
            CadConfig.AplPomocEmail = item.aplpomocemail;
            CadConfig.AplPomocTelefon = item.aplpomoctelefon;
            CadConfig.AplDomena = item.apldomena;
            CadConfig.AplStronaInstalki = item.aplstronainstalki;
            CadConfig.AplStronaPomocy = item.aplstronapomocy;
            CadConfig.AplStronaInstrukcji = item.aplstronainstrukcji;
            CadConfig.AplStronaRejestracji = item.aplstronarejestracji;
            CadConfig.AplStronaInformacji = item.aplstronainformacji;
            CadConfig.Licencjobiorca = item.licencjobiorca;
        }
    }

    public async Task RejestrujLicencje(Guid idlicencji)
    {
        // Skipped when the licence is already the current one, so repeated calls with the same ID
        // send no request.
        if (CadConfig.IDLicencji != idlicencji)
        {
            RejestracjaLicencjiService rejlic = new RejestracjaLicencjiService();
            RejestracjaLicencjiItem rej = new RejestracjaLicencjiItem
            {
                idaplikacji = CadConfig.IDAplikacji,
                idlicencji = idlicencji,
                id = CadConfig.IdRejestracji
            };
            // The response is not used. The new licence state is re-read through PobierzAplikacje
            // and then persisted to the registry.
            await rejlic.AddItemAsync(rej);
            await PobierzAplikacje();
            CadConfig.ZapiszzRejestr();
        }
    }
}
