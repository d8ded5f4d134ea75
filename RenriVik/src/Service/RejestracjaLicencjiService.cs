/*
 * Gives typed calls to the licence-registration endpoint, built the same way as the
 * application-registration service: send, deserialize the reply with the shared date options, then
 * take Items[0]. Get reads into the combined registration-and-licence item, while Add and Update
 * use the licence-registration types. RejestrujLicencje calls AddItemAsync and ignores its result,
 * relying on a later fetch instead.
 */
using RenriVik.Helpers;
using RenriVik.Helpers.Json;
using RenriVik.Models;
using System;
using System.Text.Json;
using System.Threading.Tasks;

namespace RenriVik.Service;
//---------------------------------------------------------------------------------------------------------------

public class RejestracjaLicencjiService : Rest
{
    public RejestracjaLicencjiService() : base()
    {
        Settings("RejestracjaLicencji.php");
    }

    //GetAsync
    //GetAsync(URLParameters)
    public async Task<RejestracjaAplikacjiLicencjaItem> GetItemAsync(string id)
    {
        RejestracjaAplikacjiLicencjaItem item = new RejestracjaAplikacjiLicencjaItem();
        try
        {
            string jsonstring = await GetAsync(id);
            // An empty string means no data. An empty Items array throws on Items[0], and the
            // catch returns the blank item created above.
            if (jsonstring != "")
            {
                RejestracjaAplikacjiLicencje? lista;
                lista = JsonSerializer.Deserialize<RejestracjaAplikacjiLicencje>(jsonstring, DTOptions.DateTime());
                if (lista != null)
                {
                    if (lista.Items != null)
                    {
                        item = lista.Items[0];
                    }
                }
            }
        }
        catch (Exception)
        {
            return await Task.FromResult(item);
        }

        return await Task.FromResult(item);
    }

    //PostAsync
    // AddItemAsync(Item)
    public async Task<RejestracjaLicencjiItem> AddItemAsync(RejestracjaLicencjiItem item)
    {
        try
        {
            string jsonstring = Helpers.Json.Serializer.ItemToJson(item);
            jsonstring = await PostAsync(jsonstring);
            if (jsonstring != "")
            {
                RejestracjaLicencji? lista;
                lista = JsonSerializer.Deserialize<RejestracjaLicencji>(jsonstring, DTOptions.DateTime());
                if (lista != null)
                {
                    if (lista.Items != null)
                    {
                        // The reply's first item replaces the argument. If the reply is empty, has
                        // null Items or fails to parse, the caller gets its own item back.
                        item = lista.Items[0];
                    }
                }
            }
        }
        catch
        {
            return await Task.FromResult(item);
        }

        return await Task.FromResult(item);
    }

    //DeleteAsync
    // DeleteItem(Item)
    public async Task<bool> DeleteItemAsync(string id)
    {
        // Unlike the other calls, this has no try/catch. It reports true whenever DeleteAsync
        // finishes, and passes any exception on to the caller.
        await DeleteAsync(id);

        return await Task.FromResult(true);
    }

    //PutAsync
    // UpdateItemAsync(Item)
    //---------------------------------------------------------------------------------------------------------------

    public async Task<RejestracjaLicencjiItem> UpdateItemAsync(RejestracjaLicencjiItem item)
    {
        try
        {
            string jsonstring = Helpers.Json.Serializer.ItemToJson(item);
            jsonstring = await PutAsync(jsonstring);
            if (jsonstring != "")
            {
                RejestracjaLicencji? lista;
                lista = JsonSerializer.Deserialize<RejestracjaLicencji>(jsonstring, DTOptions.DateTime());
                if (lista != null)
                {
                    if (lista.Items != null)
                    {
                        // The same replace-or-return-argument rule as AddItemAsync applies to the
                        // reply of the PUT.
                        item = lista.Items[0];
                    }
                }
            }
        }
        catch
        {
            return await Task.FromResult(item);
        }

        return await Task.FromResult(item);
    }
}
