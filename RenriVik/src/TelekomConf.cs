/*
 * Sets the Telekom-specific naming that CadConfig needs before it can build its registry key, and
 * migrates install paths from an older registry layout. TelekomInit must run after IdCadType is
 * known and before CadConfig.CadTypeIDToRegName. TelekomGetFromOldReg needs the finished
 * AplRegKey.
 */
using Microsoft.Win32;

namespace RenriVik;
//----------------------------------------------------------------------------------------------------------

public static class TelekomConf
{
    public static void TelekomInit()
    {
        CadConfig.AplNazwa = "Telekom";
        CadConfig.AplRegName = "Telekom";

        // Only the ciDSCadAc* IDs get the first producer name. Every other ID gets the second,
        // including 0 and unlisted values. Example: 20023 picks the first, 30023 the second, and
        // this choice becomes the producer segment of AplRegKey.
        switch (CadConfig.IdCadType)
        {
            case CadConfig.ciDSCadAc20:
            case CadConfig.ciDSCadAc21:
            case CadConfig.ciDSCadAc22:
            case CadConfig.ciDSCadAc23:
            case CadConfig.ciDSCadAc24:
            case CadConfig.ciDSCadAc25:
                CadConfig.AplRegProducer = "SymeZa";
                break;
            default:
                CadConfig.AplRegProducer = "melvonix";
                break;
        }
    }

    public static void TelekomGetFromOldReg()
    {
        // With the default AplVersion of 2024 this block is skipped; only a lower version from
        // config.json triggers it. The older value names are read from the same AplRegKey and
        // overwrite any paths WczytajRejestr loaded, so call order decides which wins. The
        // empty-string defaults keep ToString from failing on missing values.
        if (CadConfig.AplVersion < 2024)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(CadConfig.AplRegKey))
            {
                if (key != null)
                {
                    CadConfig.AplPath = key.GetValue("TelekomApl", "").ToString();
                    CadConfig.AplPathBl = key.GetValue("TelekomBL", "").ToString();
                    CadConfig.AplPathDane = key.GetValue("TelekomDane", "").ToString();
                    CadConfig.AplPathMnu = key.GetValue("TelekomMNU", "").ToString();
                }
            }
        }
    }
}
