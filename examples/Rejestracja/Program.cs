/*
 * Registers this installation with the service whose URL is the first argument, then prints the
 * configuration fields the registration fills. Configuration is read and initialised before the
 * URL is set and the calls are made. A missing first argument throws IndexOutOfRangeException.
 */
using RenriVik;
using RenriVik.Helpers;
using System;
using System.Threading.Tasks;

namespace Rejestracja;

// Część programu-gospodarza: rejestracja instalacji i licencji w serwisie producenta.
// Użycie: Rejestracja.exe <url serwisu> [id licencji]
public static class Program
{
    public static async Task Main(string[] args)
    {
        CadConfig.OdczytajZPliku();
        TelekomConf.TelekomInit();
        RestCadDefault.Url = args[0];

        CadRejestracja rejestracja = new CadRejestracja();
        await rejestracja.RejestrujAplikacje();
        if (args.Length > 1)
        {
            // The tests show that ParseGuid accepts the short form, the plain form and a
            // "PELRIMEX|" prefix, and gives Guid.Empty for unreadable text.
            await rejestracja.RejestrujLicencje(PelrimexGuid.ParseGuid(args[1]));
        }

        Console.WriteLine("CadName: " + CadConfig.CadName);
        Console.WriteLine("AplRegKey: " + CadConfig.AplRegKey);
        Console.WriteLine("IdRejestracji: " + CadConfig.IdRejestracji);
        Console.WriteLine("IDLicencji: " + CadConfig.IDLicencji);
        Console.WriteLine("LicencjaCzyPrawidlowa: " + CadConfig.LicencjaCzyPrawidlowa);
    }
}
