/*
 * Builds a machine fingerprint from WMI data about the baseboard and the processor, and MD5-hashes
 * that text into 32 uppercase hex digits. Identifier does each WMI lookup. CpuId tries a chain of
 * processor properties until one is non-empty. GetHardwareID joins the parts and caches the hash
 * in a static field, so WMI is queried only on the first call.
 */
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Text;

namespace RenriVik.Helpers
{
    public class HardwareID
    {
        /// <summary>
        /// Cache for GetHardwareID. It stays empty until the first call, and GetHash never returns
        /// an empty string, so it is filled once.
        /// </summary>
        static string id = string.Empty;

        /// <summary>
        /// MD5 always yields 16 bytes, so the result is always 32 characters, even for an empty
        /// input.
        /// </summary>
        static string GetHash(string s)
        {
            MD5CryptoServiceProvider sec = new MD5CryptoServiceProvider();
            byte[] bt = Encoding.UTF8.GetBytes(s);
            byte[] hash = sec.ComputeHash(bt);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("X2"));
            }

            return sb.ToString();
        }
        /// <summary>  
        /// Return a hardware identifier  
        /// </summary>  
        static string Identifier
        (string wmiClass, string wmiProperty)
        {
            string result = "";
            using ManagementClass mc = new
            ManagementClass(wmiClass);
            using ManagementObjectCollection instances = mc.GetInstances();
            // Takes the first instance whose property converts to text. A missing property or a
            // null value throws, the exception is swallowed, and the loop moves on; an empty value
            // also keeps the search going. No usable instance gives "".
            foreach (ManagementObject mo
            in instances)
            {
                if (result == "")
                {
                    try
                    {
                        result = mo[wmiProperty].ToString();
                        break;
                    }
                    catch
                    {
                    }
                }
            }
            return result;
        }

        static string CpuId()
        {
            string retVal = Identifier("Win32_Processor", "UniqueId");
            if (retVal == "") //If no UniqueID, use ProcessorID  
            {
                retVal = Identifier("Win32_Processor", "ProcessorId");
                if (retVal == "") //If no ProcessorId, use Name  
                {
                    // MaxClockSpeed is appended after the Name or Manufacturer value only on this
                    // branch, so results from UniqueId or ProcessorId carry no clock speed.
                    retVal = Identifier("Win32_Processor", "Name");
                    if (retVal == "") //If no Name, use Manufacturer  
                    {
                        retVal = Identifier("Win32_Processor", "Manufacturer");
                    }
                    //Add clock speed for extra security  
                    retVal += Identifier("Win32_Processor", "MaxClockSpeed");
                }
            }
            return retVal;
        }

        static string BiosId()
        {
            return Identifier("Win32_BIOS", "SerialNumber");
        }

        static string BaseId()
        {
            return Identifier("Win32_BaseBoard", "SerialNumber");
        }

        internal static string GetHardwareID()
        {
            if (string.IsNullOrEmpty(id))
            {
                // The baseboard serial comes first, then the CPU text; either may be empty and the
                // hash is still 32 characters.
                id = GetHash(BaseId() + CpuId());
            }
            return id;
        }
    }
}
