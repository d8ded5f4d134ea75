/*
 * Keeps the process-wide CAD and application settings as static properties and moves them between
 * three stores: a config.json file beside the program, a per-user registry key, and values that
 * CadRejestracja copies in from the web service. OdczytajZPliku chooses the CAD ID. Once
 * AplRegProducer and AplRegName are set, CadTypeIDToRegName turns that ID into a display name, the
 * CAD's own registry path and the full AplRegKey. WczytajRejestr and ZapiszzRejestr both work
 * under HKEY_CURRENT_USER at AplRegKey, so they depend on CadTypeIDToRegName having run first. All
 * state is static, shared by every caller, and has no locking.
 */
using RenriVik.Helpers.Json;
using RenriVik.Models;
using Microsoft.Win32;
using System;
using System.IO;
using System.Text.Json;

namespace RenriVik;

//------------------------------------------------------------------------------------------------------------------------------

// ReSharper disable once InconsistentNaming
public static class CadConfig
{
    //#########################################
    //Cad ID
    //#########################################

    //bricscad
    public const int ciDSCadNO = 0;
    /// <summary>
    /// The CAD IDs follow one pattern: the family sits in the ten-thousands and the release in the
    /// last two digits. For example, 10022 is family 1 (the ciDSCadBc* group), release 22, and
    /// 30025 is family 3, release 25. CadTypeIDToRegName and TelekomInit match these exact values,
    /// so any other number falls to their default branches. ciDSCadNO (0) is the value
    /// OdczytajZPliku treats as "no choice".
    /// </summary>
    public const int ciDSCadBc20 = 10020;
    public const int ciDSCadBc21 = 10021;
    public const int ciDSCadBc22 = 10022;
    public const int ciDSCadBc23 = 10023;
    public const int ciDSCadBc24 = 10024;
    public const int ciDSCadBc25 = 10025;
    //autocad       
    public const int ciDSCadAc20 = 20020;
    public const int ciDSCadAc21 = 20021;
    public const int ciDSCadAc22 = 20022;
    public const int ciDSCadAc23 = 20023;
    public const int ciDSCadAc24 = 20024;
    public const int ciDSCadAc25 = 20025;
    //zwcad
    public const int ciDSCadZw20 = 30020;
    public const int ciDSCadZw21 = 30021;
    public const int ciDSCadZw22 = 30022;
    public const int ciDSCadZw23 = 30023;
    public const int ciDSCadZw24 = 30024;
    public const int ciDSCadZw25 = 30025;
    //gcad
    public const int ciDSCadGs20 = 40020;
    public const int ciDSCadGs21 = 40021;
    public const int ciDSCadGs22 = 40022;
    public const int ciDSCadGs23 = 40023;
    public const int ciDSCadGs24 = 40024;
    public const int ciDSCadGs25 = 40025;

    //#########################################
    //Cad com
    //#########################################

    //bricscad
    public const string ciDSCadComBc20 = "BricscadApp.AcadApplication.20.0";
    public const string ciDSCadComBc21 = "BricscadApp.AcadApplication.21.0";
    public const string ciDSCadComBc22 = "BricscadApp.AcadApplication.22.0";
    public const string ciDSCadComBc23 = "BricscadApp.AcadApplication.23.0";
    public const string ciDSCadComBc24 = "BricscadApp.AcadApplication.24.0";
    public const string ciDSCadComBc25 = "BricscadApp.AcadApplication.25.0";
    //autocad
    public const string ciDSCadComAc20 = "AutoCAD.Application.20";
    public const string ciDSCadComAc21 = "AutoCAD.Application.20";
    public const string ciDSCadComAc22 = "AutoCAD.Application.21";
    public const string ciDSCadComAc23 = "AutoCAD.Application.22";
    public const string ciDSCadComAc24 = "AutoCAD.Application.23";
    public const string ciDSCadComAc25 = "AutoCAD.Application.24";
    //zwcad
    public const string ciDSCadComZw20 = "ZWCAD.Application.2020";
    public const string ciDSCadComZw21 = "ZWCAD.Application.2021";
    public const string ciDSCadComZw22 = "ZWCAD.Application.2022";
    public const string ciDSCadComZw23 = "ZWCAD.Application.2023";
    public const string ciDSCadComZw24 = "ZWCAD.Application.2024";
    public const string ciDSCadComZw25 = "ZWCAD.Application.2025";
    //gstarcad
    public const string ciDSCadComGc20 = "Gcad.Application.20";
    public const string ciDSCadComGc21 = "Gcad.Application.21";
    public const string ciDSCadComGc22 = "Gcad.Application.22";
    public const string ciDSCadComGc23 = "Gcad.Application.23";
    public const string ciDSCadComGc24 = "Gcad.Application.24";
    public const string ciDSCadComGc25 = "Gcad.Application.25";

    //#########################################
    // TypeID
    //#########################################

    public const int ciDSCADComTypeNo = 0;
    /// <summary>
    /// This is a separate numbering from the CAD IDs above and also starts at 0 for none, so these
    /// values are not interchangeable with IdCadType.
    /// </summary>
    public const int ciDSCADComTypeBc = 1;
    public const int ciDSCADComTypeBcOld = 2;
    public const int ciDSCADComTypeZwOld = 3;
    public const int ciDSCADComTypeGc = 4;
    public const int ciDSCADComTypeAc = 5;
    public const int ciDSCADComTypeZw = 6;
    public const int ciDSCADComTypeZwNew = 7;

    //#########################################
    //Rejestr
    //#########################################

    public const string cZENMEVOApplication = "CadApplication";
    public const string cZENMEVOName = "CadName";
    public const string cZENMEVOProgramName = "CadProgramName";
    /// <summary>
    /// Of these value names, ZapiszzRejestr writes only cZenmeVoTypeID, where it stores IdCadType,
    /// and WczytajRejestr does not read it back.
    /// </summary>
    public const string cZenmeVoTypeID = "CadTypeID";
    public const string cZENMEVOBlPath = "CadBlPath";
    public const string cZENMEVOLayerPrefix = "CadLayerPrefix";
    public const string cZenmeVoXData = "CadXData";
    public const string cZenmeVoXDataTerytGmina = "CadXDataTeryt";

    //#########################################
    // Block
    //#########################################
    public const int cZenmeVoBlockReference = 7;

    //#########################################
    //Properties
    //#########################################
 
    public static int IdCadType { get; set; }

    /// <summary>
    /// Set by CadTypeIDToRegName for display. Its default branch gives a "no CAD program" text
    /// rather than leaving the previous name.
    /// </summary>
    public static string CadName { get; set; }

    public static string CadProgramName { get; set; }

    public static string CadLayerPrefix { get; set; }

    public static string CadXData { get; set; }

    public static string CadXDataTeryt { get; set; }

    public static int CadBlockReference { get; set; }

    //------------------------------------------------------------------------------------------------------------------------------

    public static string CadRegKey { get; set; }

    //------------------------------------------------------------------------------------------------------------------------------

    public static string AplRegKey { get; set; }

    /// <summary>
    /// AplRegName and AplRegProducer form the middle segments of AplRegKey. TelekomInit sets both,
    /// and they must be set before CadTypeIDToRegName. If either is null, concatenation treats it
    /// as empty and the key comes out as SOFTWARE\\\BC22.
    /// </summary>
    public static string AplRegName { get; set; }
    
    public static string AplRegProducer { get; set; }

    //------------------------------------------------------------------------------------------------------------------------------

    public static System.Guid IDAplikacji { get; set; } = Guid.Empty;

    /// <summary>
    /// RejestrujLicencje compares the requested licence with this value and skips the request when
    /// they are equal.
    /// </summary>
    public static System.Guid IDLicencji { get; set; } = Guid.Empty;

    /// <summary>
    /// Guid.Empty here means no registration is known. After WczytajRejestr, that is what makes
    /// RejestrujAplikacje register a new installation with the service, and PobierzAplikacje does
    /// nothing while it stays empty.
    /// </summary>
    public static System.Guid IdRejestracji { get; set; } = Guid.Empty;

    public static string AplStronaInformacji { get; set; }

    public static string AplStronaRejestracji { get; set; }

    public static string AplStronaInstrukcji { get; set; }

    public static string AplStronaPomocy { get; set; }

    public static string AplStronaInstalki { get; set; }

    public static string AplDomena { get; set; }

    public static string AplPomocTelefon { get; set; }
    
    public static string AplPomocEmail { get; set; }

    public static string AplWersjaSerwer { get; set; }

    public static string AplWersja { get; set; }

    public static string AplProducent { get; set; }

    public static string AplNazwa { get; set; }

    /// <summary>
    /// Defaults to 2024 and is replaced only when config.json has a non-zero idcadtype.
    /// TelekomGetFromOldReg migrates older registry values only below 2024, so the default leaves
    /// that migration off.
    /// </summary>
    public static int AplVersion { get; set; } = 2024;

    //------------------------------------------------------------------------------------------------------------------------------

    public static string AplPath { get; set; }

    public static string AplPathBl { get; set; }

    public static string AplPathDane { get; set; }

    public static string AplPathMnu { get; set; }

    /// <summary>
    /// These four names are the registry value names for the install paths. WczytajRejestr reads
    /// the paths under these names; ZapiszzRejestr does not write them.
    /// </summary>
    public static string AplRegPathName { get; set; } = "AplPath";

    public static string AplRegPathBlName { get; set; } = "AplPathBl";

    public static string AplRegPathDaneName { get; set; } = "AplPathData";

    public static string AplRegPathMnuName { get; set; } = "AplPathMnu";

    //------------------------------------------------------------------------------------------------------------------------------

    public static string Licencjobiorca { get; internal set; }

    //------------------------------------------------------------------------------------------------------------------------------

    public static int LicencjaTyp { get; internal set; }

    /// <summary>
    /// The internal setter keeps writes inside this assembly. Here the writers are
    /// PobierzAplikacje, which copies service data, and WczytajRejestr, which copies saved registry
    /// data.
    /// </summary>
    public static DateTime LicencjaDataKonca { get; internal set; }

    public static DateTime LicencjaDataPoczatku { get; internal set; }

    public static bool LicencjaCzyPrawidlowa { get; internal set; }

    //------------------------------------------------------------------------------------------------------------------------------

    public static bool Cadx64 { get; set; } = true;

    //#########################################
    //Methods
    //#########################################

    public static void CadTypeIDToRegName()
    {
        // Each branch sets three things: the short per-CAD key, the display name and CadRegKey,
        // the CAD's own registry path. Only the ciDSCadBc* branches look at Cadx64, so it must be
        // set before this call. With the default true, 10022 gives a path ending in V22x64; with
        // false it ends in V22. Any unlisted ID, including 0, gives an empty short key and an
        // empty CadRegKey.
        switch (IdCadType)
        {
            case ciDSCadBc20:
                AplRegKey = @"BC20";
                CadName = "Bricscad 20";
                CadRegKey = Cadx64 ? @"Software\Bricsys\BricsCAD\V20x64" : @"Software\Bricsys\BricsCAD\V20";
                break;
            case ciDSCadBc21:
                AplRegKey = @"BC21";
                CadName = "Bricscad 21";
                CadRegKey = Cadx64 ? @"Software\Bricsys\BricsCAD\V21x64" : @"Software\Bricsys\BricsCAD\V21";
                break;
            case ciDSCadBc22:
                AplRegKey = @"BC22";
                CadName = "Bricscad 22";
                CadRegKey = Cadx64 ? @"Software\Bricsys\BricsCAD\V22x64" : @"Software\Bricsys\BricsCAD\V22";
                break;
            case ciDSCadBc23:
                AplRegKey = @"BC23";
                CadName = "Bricscad 23";
                CadRegKey = Cadx64 ? @"Software\Bricsys\BricsCAD\V23x64" : @"Software\Bricsys\BricsCAD\V23";
                break;
            case ciDSCadBc24:
                AplRegKey = @"BC24";
                CadName = "Bricscad 24";
                CadRegKey = Cadx64 ? @"Software\Bricsys\BricsCAD\V24x64" : @"Software\Bricsys\BricsCAD\V24";
                break;
            case ciDSCadBc25:
                AplRegKey = @"BC25";
                CadName = "Bricscad 25";
                CadRegKey = Cadx64 ? @"Software\Bricsys\BricsCAD\V25x64" : @"Software\Bricsys\BricsCAD\V25";
                break;
            case ciDSCadAc20:
                AplRegKey = @"Ac20";
                CadName = "A20";
                CadRegKey = @"Software\Autodesk\Autocad\R24.0";
                break;
            case ciDSCadAc21:
                AplRegKey = @"Ac21";
                CadName = "A21";
                CadRegKey = @"Software\Autodesk\Autocad\R25.0";
                break;
            case ciDSCadAc22:
                AplRegKey = @"Ac22";
                CadName = "A22";
                CadRegKey = @"Software\Autodesk\Autocad\R26.0";
                break;
            case ciDSCadAc23:
                AplRegKey = @"Ac23";
                CadName = "A23";
                CadRegKey = @"Software\Autodesk\Autocad\R27.0";
                break;
            case ciDSCadAc24:
                AplRegKey = @"Ac24";
                CadName = "A24";
                CadRegKey = @"Software\Autodesk\Autocad\R28.0";
                break;
            case ciDSCadAc25:
                AplRegKey = @"Ac25";
                CadName = "A25";
                CadRegKey = @"Software\Autodesk\Autocad\R29.0";
                break;
            case ciDSCadZw20:
                AplRegKey = @"Zw20";
                CadName = "ZWCAD 2020";
                CadRegKey = @"Software\ZWSOFT\ZWCAD\2020";
                break;
            case ciDSCadZw21:
                AplRegKey = @"Zw21";
                CadName = "ZWCAD 2021";
                CadRegKey = @"Software\ZWSOFT\ZWCAD\2021";
                break;
            case ciDSCadZw22:
                AplRegKey = @"Zw22";
                CadName = "ZWCAD 2022";
                CadRegKey = @"Software\ZWSOFT\ZWCAD\2022";
                break;
            case ciDSCadZw23:
                AplRegKey = @"Zw23";
                CadName = "ZWCAD 2023";
                CadRegKey = @"Software\ZWSOFT\ZWCAD\2023";
                break;
            case ciDSCadZw24:
                AplRegKey = @"Zw24";
                CadName = "ZWCAD 2024";
                CadRegKey = @"Software\ZWSOFT\ZWCAD\2024";
                break;
            case ciDSCadZw25:
                AplRegKey = @"Zw25";
                CadName = "ZWCAD 2025";
                CadRegKey = @"Software\ZWSOFT\ZWCAD\2025";
                break;
            case ciDSCadGs20:
                AplRegKey = @"Gs20";
                CadName = "GstarCAD 2020";
                CadRegKey = @"Software\Gstarsoft\GstarCAD\R20";
                break;
            case ciDSCadGs21:
                AplRegKey = @"Gs21";
                CadName = "GstarCAD 2021";
                CadRegKey = @"Software\Gstarsoft\GstarCAD\R21";
                break;
            case ciDSCadGs22:
                AplRegKey = @"Gs22";
                CadName = "GstarCAD 2022";
                CadRegKey = @"Software\Gstarsoft\GstarCAD\R22";
                break;
            case ciDSCadGs23:
                AplRegKey = @"Gs23";
                CadName = "GstarCAD 2023";
                CadRegKey = @"Software\Gstarsoft\GstarCAD\R23";
                break;
            case ciDSCadGs24:
                AplRegKey = @"Gs24";
                CadName = "GstarCAD 2024";
                CadRegKey = @"Software\Gstarsoft\GstarCAD\R24";
                break;
            case ciDSCadGs25:
                AplRegKey = @"Gs25";
                CadName = "GstarCAD 2025";
                CadRegKey = @"Software\Gstarsoft\GstarCAD\R25";
                break;
            default:
                AplRegKey = "";
                CadName = "Brak programu CAD";
                CadRegKey = @"";
                break;
        }

        // AplRegKey is reassigned in every branch before this prefix is added, so repeated calls
        // never stack prefixes. Example: IdCadType 10022 with AplRegProducer P and AplRegName
        // Telekom gives SOFTWARE\P\Telekom\BC22. An unlisted ID gives SOFTWARE\P\Telekom\ with a
        // trailing separator.
        AplRegKey = @"SOFTWARE\" + AplRegProducer + "\\" + AplRegName + "\\" + AplRegKey;
    }

    //------------------------------------------------------------------------------------------------------------------------------
  
    public static void ZapiszzRejestr()
    {
        // CreateSubKey opens the key under HKEY_CURRENT_USER, or creates it together with any
        // missing parents, so the first save works when nothing exists yet. There is no try/catch,
        // so a registry error reaches the caller, which in CadRejestracja is the end of the
        // registration flow.
        using(RegistryKey key = Registry.CurrentUser.CreateSubKey(AplRegKey))
        {
            if (key != null)
            {
                // SetValue stores int values as DWORD and other objects as strings through
                // ToString. Guids, bools and DateTimes therefore land as text, which is why
                // WczytajRejestr casts them to string and parses them back.
                key.SetValue("CadID", IdRejestracji);
                key.SetValue("UserRegisterType", 2);
                key.SetValue("UserRegisterOrg", Licencjobiorca ?? "");
                key.SetValue("UserRegister", Licencjobiorca ?? "");
                key.SetValue("Locale", 1045);
                key.SetValue(cZenmeVoTypeID, IdCadType);
                key.SetValue("IDAplikacji", IDAplikacji);
                key.SetValue("CadIDLicencji", IDLicencji);
                key.SetValue("CadCzyPrawidlowa", LicencjaCzyPrawidlowa);
                // DateTime text is produced in the current culture, and DateTime.Parse in
                // WczytajRejestr reads it in the current culture. The round trip therefore assumes
                // both run under the same culture settings.
                key.SetValue("CadDataPoczatku", LicencjaDataPoczatku);
                key.SetValue("CadDataKonca", LicencjaDataKonca);
                key.SetValue("CadTypLicencji", LicencjaTyp);
                key.SetValue("CadAplNazwa", AplNazwa);
                key.SetValue("CadAplProducent", AplProducent);
                key.SetValue("CadAplWersja", AplWersja);
                key.SetValue("CadAplWersjaSerwer", AplWersjaSerwer);
                key.SetValue("CadAplPomocEmail", AplPomocEmail);
                key.SetValue("CadAplPomocTelefon", AplPomocTelefon);
                key.SetValue("CadAplDomena", AplDomena);
                key.SetValue("CadAplStronaInstalki", AplStronaInstalki);
                key.SetValue("CadAplStronaPomocy", AplStronaPomocy);
                key.SetValue("CadAplStronaInstrukcji", AplStronaInstrukcji);
                key.SetValue("CadAplStronaRejestracji", AplStronaRejestracji);
                key.SetValue("CadAplStronaInformacji", AplStronaInformacji);
                key.SetValue("CadLicencjobiorca", Licencjobiorca);
            }
        }
    }
  
    public static void WczytajRejestr()
    {
        // Any exception is swallowed, for example a missing value or one stored with another type.
        // Reading stops at the failing line: properties above it hold registry values, and those
        // below keep whatever they had before.
        try
        {
            // OpenSubKey opens read-only and returns null when the key doesn't exist yet, as on a
            // first run. In that case every property keeps its value and IdRejestracji stays
            // Guid.Empty, which steers RejestrujAplikacje into registering.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(AplRegKey))
            {
                if (key != null)
                {
                    // If CadID is missing, GetValue returns the boxed Guid.Empty default, and
                    // casting that to string throws. The catch then ends the whole read, so
                    // nothing below this line is loaded unless CadID exists.
                    IdRejestracji = Guid.Parse((string)key.GetValue("CadID", Guid.Empty));
                    IDLicencji = Guid.Parse((string)key.GetValue("CadIDLicencji", Guid.Empty));
                    // Convert.ToBoolean accepts the True/False text that ZapiszzRejestr wrote
                    // through ToString.
                    LicencjaCzyPrawidlowa = Convert.ToBoolean(key.GetValue("CadCzyPrawidlowa", 0));
                    LicencjaDataPoczatku = DateTime.Parse((string)key.GetValue("CadDataPoczatku", DateTime.MinValue));
                    LicencjaDataKonca = DateTime.Parse((string)key.GetValue("CadDataKonca", DateTime.MinValue));
                    // CadTypLicencji was written from an int, so it comes back as a boxed int and
                    // the direct cast holds.
                    LicencjaTyp = (int)key.GetValue("CadTypLicencji", 0);
                    AplNazwa = (string)key.GetValue("CadAplNazwa", "");
                    AplProducent = (string)key.GetValue("CadAplProducent", "");
                    AplWersja = (string)key.GetValue("CadAplWersja", "");
                    AplWersjaSerwer = (string)key.GetValue("CadAplWersjaSerwer", "");
                    AplPomocEmail = (string)key.GetValue("CadAplPomocEmail", "");
                    AplPomocTelefon = (string)key.GetValue("CadAplPomocTelefon", "");
                    AplDomena = (string)key.GetValue("CadAplDomena", "");
                    AplStronaInstalki = (string)key.GetValue("CadAplStronaInstalki", "");
                    AplStronaPomocy = (string)key.GetValue("CadAplStronaPomocy", "");
                    AplStronaInstrukcji = (string)key.GetValue("CadAplStronaInstrukcji", "");
                    AplStronaRejestracji = (string)key.GetValue("CadAplStronaRejestracji", "");
                    AplStronaInformacji = (string)key.GetValue("CadAplStronaInformacji", "");
                    Licencjobiorca = (string)key.GetValue("CadLicencjobiorca", "");
                    // Path values are looked up by the names held in the AplRegPath*Name
                    // properties, and each missing one becomes an empty string.
                    AplPath = (string)key.GetValue(AplRegPathName, "");
                    AplPathBl = (string)key.GetValue(AplRegPathBlName, "");
                    AplPathMnu = (string)key.GetValue(AplRegPathMnuName, "");
                    AplPathDane = (string)key.GetValue(AplRegPathDaneName, "");
                }
            }
        }
        catch (Exception) {}
    }
   
    //------------------------------------------------------------------------------------------------------------------------------

    public static void OdczytajZPliku()
    {
        // config.json is looked up in the application's base directory, not the current working
        // directory.
        var ConfigurationFile = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.json");
        // File.ReadAllText throws if the file is missing or unreadable, and nothing in this method
        // catches that.
        var jsonString = File.ReadAllText(ConfigurationFile);
        var file = JsonSerializer.Deserialize<RejestracjaFile>(jsonString, DTOptions.DateTime());
        // An idcadtype of 0 (ciDSCadNO) leaves IdCadType, IDAplikacji and AplVersion untouched.
        // The three values are taken together or not at all, so a file without a CAD choice cannot
        // overwrite the application ID or version.
        if (file.idcadtype != 0)
        {
            IdCadType = file.idcadtype;
            IDAplikacji = file.idaplikacji;
            AplVersion = file.aplversion;
        }
    }
}
