/*
 * Sends GET, POST, PUT and DELETE requests and returns the response body as text. The short
 * overloads fill in a Bearer scheme and a JSON media type, then fall through to one full method
 * per verb. That method builds the Uri with UrlContent and calls Init, which creates the shared
 * client on first use and rewrites its default Accept and Authorization headers, then sends the
 * request and checks the status. Because those headers sit on the one static client, each request
 * carries what the latest Init set. Errors are rethrown wrapped, with the original kept as the
 * inner exception.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Text;
using System.Threading.Tasks;

namespace RenriVik.Helpers
{
    /// <summary>
    /// Shares one HttpClient and cookie container across all calls; each call sets its headers anew.
    /// </summary>
    public static class RestService
    {
        /// <summary>
        /// Read only when the client is first created, so changing it afterwards has no effect.
        /// When true, the handler accepts a server certificate only if validation reported no
        /// policy errors.
        /// </summary>
        public static bool PelrimexApi = true;
        /// <summary>
        /// Created lazily by Init and reused for every request, together with its cookie container.
        /// </summary>
        private static HttpClient? httpClient;

        /// <summary>
        /// Inserts a '/' only when address is non-empty and url lacks one; param is appended as is.
        /// Example: a url ending in "/api", address "items" and param "?id=5" give
        /// ".../api/items?id=5"; with an empty address, param follows url directly. A relative or
        /// malformed result makes the Uri constructor throw.
        /// </summary>
        public static Uri UrlContent(string url, string address, string param)
        {
            if (address != "")
            {
                if (!url.EndsWith("/"))
                {
                    url = url + "/";
                }
            }

            return new Uri(url + address + param);
        }

        /// <summary>
        /// Null or empty input gives "". Otherwise the result is '?' followed by key=value pairs
        /// joined with '&amp;', in the dictionary's order; for example, limit 50 and offset 100
        /// give "?limit=50&amp;offset=100".
        /// </summary>
        public static string DicToParam(Dictionary<string, string>? queryParam)
        {
            string param = "";
            if (queryParam != null)
            {
                if (queryParam.Count > 0)
                {
                    foreach (KeyValuePair<string, string> kvp in queryParam)
                    {
                        if (param == "")
                        {
                            param = "?";
                        }
                        else
                        {
                            param += "&";
                        }
                        // Keys and values are URL-encoded, so '&', '=' or spaces in them stay
                        // part of the value.
                        param += Uri.EscapeDataString(kvp.Key) + "=" + Uri.EscapeDataString(kvp.Value);
                    }
                }
            }

            return param;

        }


        /// <summary>
        /// Must run before each send, because the headers it sets are shared by all requests.
        /// Accept is cleared first so that only applicationType is listed.
        /// </summary>
        static void Init(string authType, string auth, string applicationType)
        {

            if (httpClient == null)
            {
                HttpClientHandler httpClientHandler = new HttpClientHandler();
                httpClientHandler.CookieContainer = new CookieContainer();
                // Cookies set by any response are kept here and sent with later requests to the
                // same site, for every caller.
                httpClientHandler.UseCookies = true;

                if (PelrimexApi)
                {
                    httpClientHandler.ServerCertificateCustomValidationCallback +=
                    (sender, cert, chain, sslPolicyErrors) => { return sslPolicyErrors == SslPolicyErrors.None;  };
                }
                httpClient = new HttpClient(httpClientHandler);
            }
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(
                new MediaTypeWithQualityHeaderValue(applicationType));
            // With an empty auth the previous Authorization header is cleared.
            if (authType != "" && auth != "")
            {
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(authType, auth);
            }
            else
            {
                httpClient.DefaultRequestHeaders.Authorization = null;
            }


        }

        /// <summary>
        /// Uses the Bearer scheme and the JSON Accept type. The next two overloads differ only in
        /// leaving out the address, or the address and the auth.
        /// </summary>
        public static async Task<string?> ServiceGetAsync(
                string url, string address, string auth,
                Dictionary<string, string>? queryParam = null)
        {
            return await ServiceGetAsync(url, address, "Bearer", auth, "application/json", queryParam);
        }

        public static async Task<string?> ServiceGetAsync(
                string url,  string auth,
                Dictionary<string, string>? queryParam = null)
        {
            return await ServiceGetAsync(url, "",
                           "Bearer", auth, "application/json", queryParam);
        }

        /// <summary>
        /// With empty authType and auth, Init removes any Authorization header left by earlier
        /// calls.
        /// </summary>
        public static async Task<string?> ServiceGetAsync(
                string url,
                Dictionary<string, string>? queryParam = null)
        {
            return await ServiceGetAsync(url, "",
                            "", "", "application/json", queryParam);
        }


        /// <summary>
        /// A null or empty dictionary yields no query string at all.
        /// </summary>
        public async static Task<string?> ServiceGetAsync(
                    string url, string address,
                    string authType, string auth, string applicationType,
                    Dictionary<string, string>? queryParam = null)
        {
            string param = DicToParam(queryParam);
            return await ServiceGetAsync(url,address, authType, auth, applicationType, param);
        }

        /// <summary>
        /// The Uri is built before the try block, so a malformed url throws its own exception
        /// unwrapped. Failures inside the try are wrapped, with the full request Uri in the
        /// message.
        /// </summary>
        public static async Task<string?> ServiceGetAsync(
            string url, string address, 
            string authType, string auth, string applicationType,
            string param)
        {
            Uri urlContent = UrlContent(url, address, param);
            Init(authType, auth, applicationType);

            if (httpClient != null)
            {
                try
                {
                    var response = 
                        await httpClient.GetAsync(urlContent);
                    response.EnsureSuccessStatusCode();
                    return await Task.FromResult(
                            await response.Content.ReadAsStringAsync());
                }
                catch (Exception ex)
                {
                    throw new Exception(
                        $"Error GetAsync {urlContent} {ex.Message}", ex);
                }
            }
            // Reached only if the client is null after Init, which Init never leaves.
            return "";
        }

        public static async Task<string> ServicePostAsync(
                string url, string address, string auth,
                string json)
        {
            return await ServicePostAsync(url, address,
                            "Bearer", auth, "application/json", json);

        }

        /// <summary>
        /// The body is sent with applicationType as its media type, and the same value sets the
        /// Accept header.
        /// </summary>
        public static async Task<string> ServicePostAsync(
                string url, string address,
                string authType, string auth, string applicationType,
                string json)
        {
            Uri urlContent = UrlContent(url, address, "");
            Init(authType, auth, applicationType);

            if (httpClient != null)
            {
                try
                {

                    using (StringContent content =
                        new StringContent(json, Encoding.UTF8, applicationType))
                    {
                        var response =
                            await httpClient.PostAsync(urlContent, content);
                        // A status outside 2xx throws HttpRequestException here, which the catch
                        // below wraps.
                        response.EnsureSuccessStatusCode();
                        return await Task.FromResult(
                                await response.Content.ReadAsStringAsync());
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(
                        "Error GetAsync " + url + address, ex);
                }
            }
            return "";
        }

        public static async Task<string> ServicePutAsync(
                string url, string address, string auth,
                string json)
        {
            return await ServicePutAsync(url, address,
                              "Bearer", auth, "application/json", json);

        }

        /// <summary>
        /// The body's media type is fixed to application/json; applicationType only sets the Accept
        /// header.
        /// </summary>
        public static async Task<string?> ServicePutAsync(
                string url, string address,
                string authType, string auth, string applicationType,
                string json)
        {
            Uri urlContent = UrlContent(url, address, "");
            Init(authType, auth, applicationType);

            if (httpClient != null)
            {
                try
                {
                    using (StringContent content =
                        new StringContent(json, Encoding.UTF8, "application/json"))
                    {
                        var response =
                            await httpClient.PutAsync(urlContent, content);
                        response.EnsureSuccessStatusCode();
                        return await Task.FromResult(
                                await response.Content.ReadAsStringAsync());
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(
                        $"Error GetAsync {urlContent}", ex);
                }
            }
            return "";
        }

        public static async Task<bool> ServiceDeleteAsync(
                string url, string address, string auth, string id)
        {

            return await ServiceDeleteAsync(url, address, "Bearer",
                                auth, "application/json", id);

        }

        /// <summary>
        /// EnsureSuccessStatusCode throws on any non-success status, so a call that completes
        /// returns true.
        /// </summary>
        public static async Task<bool> ServiceDeleteAsync(
                string url, string address,
                string authType, string auth, string applicationType,
                string id)
        {
            // The id is URL-encoded; an empty id still sends "?id=".
            Uri urlContent = UrlContent(url, address, "?id=" + Uri.EscapeDataString(id));
            Init(authType, auth, applicationType);

            if (httpClient != null)
            {
                try
                {
                    var response =
                        await httpClient.DeleteAsync(urlContent);
                    response.EnsureSuccessStatusCode();
                    return await Task.FromResult(response.IsSuccessStatusCode);
                }
                catch (Exception ex)
                {
                    throw new Exception(
                        $"Error GetAsync {urlContent}", ex);
                }
            }
            return false;
        }


    }
}
