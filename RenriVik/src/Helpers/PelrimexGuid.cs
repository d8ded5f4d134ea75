/*
 * Converts Guids to and from a 22-character URL-safe Base64 form, and parses other text forms back
 * to a Guid. ParseGuid sends 22-character input to ParseShortGuid and everything else to the
 * standard parser, and returns Guid.Empty instead of throwing on bad input.
 */
using System;
using System.Collections.Generic;

namespace RenriVik.Helpers
{
    public static class PelrimexGuid
    {
        public static string ToShortGuid(Guid newGuid)
        {
            if (newGuid == Guid.Empty)
            {
                return "";
            }
            else
            {
                // The 16 bytes encode to 24 Base64 characters ending in "==". '+' and '/' become
                // '-' and '_', and the padding is cut, leaving 22 characters.
                return Convert.ToBase64String(newGuid.ToByteArray()).Replace('+', '-').Replace('/', '_').Substring(0, 22);
            }

        }

        /// <summary>
        /// Passes Guid.Empty, so it always returns an empty string.
        /// </summary>
        public static string ToShortGuid()
        {
            return ToShortGuid(Guid.Empty);
        }

        public static Guid ParseGuid(string shortGuid)
        {
            Guid output = Guid.Empty;
            if (shortGuid != null)
            {
                if (shortGuid.Length == 22)
                {
                    output = ParseShortGuid(shortGuid);
                }
                else
                {
                    // Text that is not 22 characters long, such as the 36-character hyphenated
                    // form, may carry this prefix; it is removed before parsing.
                    if (shortGuid.StartsWith("PELRIMEX|"))
                    {
                        shortGuid = shortGuid.Remove(0, "PELRIMEX|".Length);
                    }
                    if (Guid.TryParse(shortGuid, out output))
                    {
                        //success
                    }
                    else
                    {
                        output = Guid.Empty;
                    }
                }
            }
            return output;
        }

        public static Guid ParseShortGuid(string shortGuid)
        {
            Guid output = Guid.Empty;
            if (shortGuid.Length >= 22)
            {
                if (Guid.TryParse(shortGuid, out output))
                {
                    //semms already to be guid
                }
                else
                {
                    // Reverses ToShortGuid's character swap and restores the padding. Only
                    // 22-character input decodes to the 16 bytes the Guid constructor needs; any
                    // other length fails inside the try and yields Guid.Empty.
                    String convertedGuid = shortGuid.Replace('-', '+').Replace('_', '/') + "==";
                    try
                    {
                        Byte[] byt = System.Convert.FromBase64String(convertedGuid);
                        output = new Guid(byt);
                    }
                    catch
                    {
                        output = Guid.Empty;
                    }
                }
            }
            return output;
        }

    }
}
