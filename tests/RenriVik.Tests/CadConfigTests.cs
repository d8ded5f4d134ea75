/*
 * Tests the static CadConfig and TelekomConf state against the current user's registry. They cover
 * how a CAD type id maps to a name and registry keys, and how the application version decides
 * whether folder paths are read. They also check that registration and licence fields survive a
 * write to and a read from the registry, and how PelrimexGuid parses its forms. Every test shares
 * that static state and the same registry keys, so test parallelization is turned off for the
 * whole assembly. Each test sets its inputs and then calls TelekomInit before CadTypeIDToRegName.
 */
using Microsoft.Win32;
using RenriVik.Helpers;
using System;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenriVik.Tests;

public class CadConfigTests
{
    /// <summary>
    /// This is the HKCU key the first test expects as AplRegKey for the ZWCAD 2024 type that
    /// OdczytajZPliku leaves in the configuration.
    /// </summary>
    const string KluczAplikacji = @"SOFTWARE\melvonix\Telekom\Zw24";

    /// <summary>
    /// Each name must be a public static string property of CadConfig, because GetProperty
    /// returning null would make SetValue throw NullReferenceException.
    /// </summary>
    static readonly string[] Teksty =
    {
        "AplNazwa", "AplProducent", "AplWersja", "AplWersjaSerwer", "AplPomocEmail", "AplPomocTelefon", "AplDomena",
        "AplStronaInstalki", "AplStronaPomocy", "AplStronaInstrukcji", "AplStronaRejestracji", "AplStronaInformacji",
        "Licencjobiorca"
    };

    /// <summary>
    /// The registry key is the same in both cases, so only AplVersion decides the result: 2023
    /// reads the four folder values, and 2024 leaves them null.
    /// </summary>
    [Theory]
    [InlineData(2023, true)]
    [InlineData(2024, false)]
    public void StartOknaTelekomCzytaKonfiguracjeIFoldery(int wersja, bool folderyOdczytane)
    {
        // With throwOnMissingSubKey set to false, the first run on a clean machine does not throw.
        Registry.CurrentUser.DeleteSubKeyTree(KluczAplikacji, false);
        using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KluczAplikacji))
        {
            key.SetValue("TelekomApl", @"C:\Telekom");
            key.SetValue("TelekomBL", @"C:\Telekom\Bl");
            key.SetValue("TelekomDane", @"C:\Telekom\Dane");
            key.SetValue("TelekomMNU", @"C:\Telekom\Mnu");
        }
        // The paths are cleared because CadConfig is static, so the null expected for 2024 cannot
        // come from values left by the 2023 case.
        CadConfig.AplPath = CadConfig.AplPathBl = CadConfig.AplPathDane = CadConfig.AplPathMnu = null;

        CadConfig.OdczytajZPliku();
        Assert.Equal(Guid.Parse("180db8e8-b43c-45b3-af17-dbb9e1866968"), CadConfig.IDAplikacji);
        Assert.Equal(2023, CadConfig.AplVersion);
        // The version read from the file is overwritten before initialisation, so the theory value
        // is the one that matters.
        CadConfig.AplVersion = wersja;
        TelekomConf.TelekomInit();
        CadConfig.CadTypeIDToRegName();
        TelekomConf.TelekomGetFromOldReg();

        // The name and keys follow the type id and not AplVersion, so both cases expect ZWCAD
        // 2024.
        Assert.Equal("ZWCAD 2024", CadConfig.CadName);
        Assert.Equal(KluczAplikacji, CadConfig.AplRegKey);
        Assert.Equal(@"Software\ZWSOFT\ZWCAD\2024", CadConfig.CadRegKey);
        Assert.Equal(folderyOdczytane ? @"C:\Telekom" : null, CadConfig.AplPath);
        Assert.Equal(folderyOdczytane ? @"C:\Telekom\Bl" : null, CadConfig.AplPathBl);
        Assert.Equal(folderyOdczytane ? @"C:\Telekom\Dane" : null, CadConfig.AplPathDane);
        Assert.Equal(folderyOdczytane ? @"C:\Telekom\Mnu" : null, CadConfig.AplPathMnu);
    }

    /// <summary>
    /// The unknown id 12345 gives the fallback name, the vendor key ending in a backslash and an
    /// empty CAD key. Cadx64 is set to true, which is why Bricscad's key ends in x64.
    /// </summary>
    [Theory]
    [InlineData(CadConfig.ciDSCadBc24, "Bricscad 24", @"SOFTWARE\melvonix\Telekom\BC24", @"Software\Bricsys\BricsCAD\V24x64")]
    [InlineData(CadConfig.ciDSCadAc25, "A25", @"SOFTWARE\SymeZa\Telekom\Ac25", @"Software\Autodesk\Autocad\R29.0")]
    [InlineData(CadConfig.ciDSCadZw20, "ZWCAD 2020", @"SOFTWARE\melvonix\Telekom\Zw20", @"Software\ZWSOFT\ZWCAD\2020")]
    [InlineData(CadConfig.ciDSCadGs22, "GstarCAD 2022", @"SOFTWARE\melvonix\Telekom\Gs22", @"Software\Gstarsoft\GstarCAD\R22")]
    [InlineData(12345, "Brak programu CAD", @"SOFTWARE\melvonix\Telekom\", "")]
    public void CadTypeIDToRegNameDajeNazweIKlucze(int idCadType, string cadName, string aplRegKey, string cadRegKey)
    {
        CadConfig.IdCadType = idCadType;
        CadConfig.Cadx64 = true;
        TelekomConf.TelekomInit();
        CadConfig.CadTypeIDToRegName();

        Assert.Equal(cadName, CadConfig.CadName);
        Assert.Equal(aplRegKey, CadConfig.AplRegKey);
        Assert.Equal(cadRegKey, CadConfig.CadRegKey);
    }

    [Fact]
    public void ZapisanaRejestracjaWracaZRejestru()
    {
        CadConfig.IdCadType = CadConfig.ciDSCadZw24;
        TelekomConf.TelekomInit();
        CadConfig.CadTypeIDToRegName();
        // The key is deleted first so that WczytajRejestr can only find what ZapiszzRejestr writes
        // in this test.
        Registry.CurrentUser.DeleteSubKeyTree(CadConfig.AplRegKey, false);
        Guid rejestracja = Guid.NewGuid();
        Guid licencja = Guid.NewGuid();
        CadConfig.IdRejestracji = rejestracja;
        CadConfig.IDLicencji = licencja;
        CadConfig.LicencjaCzyPrawidlowa = true;
        CadConfig.LicencjaDataPoczatku = new DateTime(2024, 1, 2, 3, 4, 5);
        CadConfig.LicencjaDataKonca = new DateTime(2025, 6, 7, 8, 9, 10);
        CadConfig.LicencjaTyp = 3;
        foreach (string nazwa in Teksty)
        {
            typeof(CadConfig).GetProperty(nazwa).SetValue(null, nazwa + " zapisana");
        }

        CadConfig.ZapiszzRejestr();
        // Each field is reset to a value different from the saved one, so the assertions prove the
        // values were read back and were not left in memory. The dates keep their seconds through
        // the round trip.
        CadConfig.IdRejestracji = CadConfig.IDLicencji = Guid.Empty;
        CadConfig.LicencjaCzyPrawidlowa = false;
        CadConfig.LicencjaDataPoczatku = CadConfig.LicencjaDataKonca = DateTime.MinValue;
        CadConfig.LicencjaTyp = 0;
        foreach (string nazwa in Teksty)
        {
            typeof(CadConfig).GetProperty(nazwa).SetValue(null, "");
        }
        CadConfig.WczytajRejestr();

        Assert.Equal(rejestracja, CadConfig.IdRejestracji);
        Assert.Equal(licencja, CadConfig.IDLicencji);
        Assert.True(CadConfig.LicencjaCzyPrawidlowa);
        Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5), CadConfig.LicencjaDataPoczatku);
        Assert.Equal(new DateTime(2025, 6, 7, 8, 9, 10), CadConfig.LicencjaDataKonca);
        Assert.Equal(3, CadConfig.LicencjaTyp);
        foreach (string nazwa in Teksty)
        {
            Assert.Equal(nazwa + " zapisana", typeof(CadConfig).GetProperty(nazwa).GetValue(null));
        }
    }

    /// <summary>
    /// Null and text that is not a GUID in any accepted form give Guid.Empty and do not throw.
    /// </summary>
    [Fact]
    public void ParseGuidRozpoznajeKazdaPostac()
    {
        Guid guid = Guid.NewGuid();

        Assert.Equal(guid, PelrimexGuid.ParseGuid(PelrimexGuid.ToShortGuid(guid)));
        Assert.Equal(guid, PelrimexGuid.ParseGuid(guid.ToString()));
        Assert.Equal(guid, PelrimexGuid.ParseGuid("PELRIMEX|" + guid));
        Assert.Equal(Guid.Empty, PelrimexGuid.ParseGuid(null));
        Assert.Equal(Guid.Empty, PelrimexGuid.ParseGuid("to nie jest guid"));
        Assert.Equal(Guid.Empty, PelrimexGuid.ParseGuid("!!!!!!!!!!!!!!!!!!!!!!"));
    }
}
