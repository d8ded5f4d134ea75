/*
 * Adds POST, PUT and DELETE to RestBase. Each forwards the stored url, address and auth to
 * RestService as a Bearer request with a JSON body.
 */
using System;
using System.Web;
using System.Threading.Tasks;

namespace RenriVik.Helpers
{
    public class Rest : RestBase
    {

        public async Task<string> PostAsync(string json)
        {
            string respons = await RestService.ServicePostAsync(
                     url, address, auth, json);
            return await Task.FromResult(respons);
        }

        public async Task<string> PutAsync(string json)
        {
            string respons = await RestService.ServicePutAsync(
                     url, address, auth, json);
            return await Task.FromResult(respons);
        }

        /// <summary>
        /// Returns true whenever the call completes, because failures come back as exceptions from
        /// RestService.
        /// </summary>
        public async Task<bool> DeleteAsync(string id)
        {
            await RestService.ServiceDeleteAsync(url, address, auth, id);
            return await Task.FromResult(true);
        }

    }

}
