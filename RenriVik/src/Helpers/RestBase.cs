/*
 * Holds the target of one REST resource (a base url, an address path and a bearer token) and sends
 * GET requests with them through RestService. Settings must be called before any request. The
 * one-argument overload reads Url and Auth from RestCadDefault at that moment, so later changes
 * there are not seen.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenriVik.Helpers
{
    public class RestBase
    {
        protected string url { get; set; } = "";
        protected string auth { get; set; } = "";
        protected string address { get; set; } = "";

        public RestBase()
        {

        }

        public void Settings(string url, string auth,string address)
        {
            this.url = url;
            this.address = address;
            this.auth = auth;
        }

        public void Settings(string address)
        {
            this.url = RestCadDefault.Url;
            this.address = address;
            this.auth = RestCadDefault.Auth;
        }

        /// <summary>
        /// Sends no query string, so the request goes to url and address alone.
        /// </summary>
        public async Task<string> GetAsync()
        {
            string respons = await RestService.ServiceGetAsync(
                                      url, address, 
                                      auth);
            return await Task.FromResult(respons);
        }

        /// <summary>
        /// Changes the caller's dictionary: limit and offset are added or overwritten when
        /// positive, and left as they are when zero or negative. For example, limit 50 with offset
        /// 0 and no dictionary gives the query "?limit=50".
        /// </summary>
        public async Task<string> GetAsync(int limit, 
                                 int offset = 0,
                                 Dictionary<string, string>? queryParam = null)
        {
            if (queryParam == null)
            {
                queryParam = new Dictionary<string, string>();
            }
            if (limit > 0)
            {
                if (!queryParam.ContainsKey("limit"))
                {
                    queryParam.Add("limit", limit.ToString());
                }
                else
                {
                    queryParam["limit"] = limit.ToString();
                }

            }
            if (offset > 0)
            {
                if (!queryParam.ContainsKey("offset"))
                {
                    queryParam.Add("offset", offset.ToString());
                }
                else
                {
                    queryParam["offset"] = offset.ToString();
                }

            }
            
            string respons = await RestService.ServiceGetAsync(url, address, auth, queryParam);
                       
            return await Task.FromResult(respons);
        }

        public async Task<string> GetAsync(string id)
        {
            // The id is sent as a URL-encoded query value.
            Dictionary<string, string> queryParam = new Dictionary<string, string> { { "id", id } };
            string respons = await RestService.ServiceGetAsync(url, address, auth, queryParam);
            return await Task.FromResult(respons);
        }

        /// <summary>
        /// Sends the dictionary as given; RestService.DicToParam URL-encodes its keys and values.
        /// </summary>
        public async Task<string> GetAsync(Dictionary<string, string> queryParam)
        {
            string respons = await RestService.ServiceGetAsync(url, address, auth, queryParam);
            return await Task.FromResult(respons);
        }

    }
}
