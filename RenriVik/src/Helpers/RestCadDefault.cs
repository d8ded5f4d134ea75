/*
 * Keeps process-wide default connection settings in two parallel sets, ordinary and Reg. Each set
 * has a url, an API key Guid and the auth token derived from that key.
 */
using System;

namespace RenriVik.Helpers
{
    public static class RestCadDefault
    {
        public static string Auth { get; set; } = "";
        public static Guid ApiKey { get; set; } = 
            Guid.Parse("00000000-0000-0000-0000-000000000000");
        public static string Url 
            { get; set; } = 
            "https://api.vendor.example";

        /// <summary>
        /// Only SetAuthReg fills AuthReg. RestBase.Settings(address) reads Url and Auth, not these
        /// Reg values.
        /// </summary>
        public static string AuthReg { get; set; } = "";
        public static Guid ApiKeyReg { get; set; } = 
            Guid.Parse("00000000-0000-0000-0000-000000000000");
        public static string UrlReg 
            { get; set; } = 
            "https://api.vendor.example";

        /// <summary>
        /// Sets Auth from ApiKey for an empty key; any other key becomes Auth itself.
        /// </summary>
        public static void SetAuth(string key)
        {
            if (key == "")
            {
                Auth = PelrimexGuid.ToShortGuid(ApiKey);
            }
            else
            {
                Auth = key;
            }
        }

        /// <summary>
        /// Recomputes Auth from the current ApiKey through PelrimexGuid.ToShortGuid; Auth does not
        /// follow later ApiKey changes by itself.
        /// </summary>
        public static void SetAuth()
        {
            Auth = PelrimexGuid.ToShortGuid(ApiKey);
        }

        public static void SetAuthReg()
        {
            AuthReg = PelrimexGuid.ToShortGuid(ApiKeyReg);
        }

    }
}
