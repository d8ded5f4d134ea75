/*
 * Gives typed calls over the REST base class for the application-registration endpoint. Each call
 * sends its argument, deserializes the reply with the shared date options and returns the first
 * element of Items. Get, Add and Update catch every exception and return a fallback instead: a
 * blank item for Get, and the unchanged argument for Add and Update. RejestrujWSerwisie and
 * PobierzAplikacje call Add and Get.
 */
using RenriVik.Helpers;
using RenriVik.Helpers.Json;
using RenriVik.Models;
using System;
using System.Text.Json;
using System.Threading.Tasks;

namespace RenriVik.Service;
//---------------------------------------------------------------------------------------------------------------

public class RejestracjaAplikacjiService : Rest
{
    public RejestracjaAplikacjiService() : base()
    {
        Settings("rejestracjaaplikacji.php");
    }

    // GetAsync
    // GetAsync(parametr)
    public async Task<RejestracjaAplikacjiLicencjaItem> GetItemAsync(string id)
    {
        RejestracjaAplikacjiLicencjaItem item = new RejestracjaAplikacjiLicencjaItem();
        try
        {
            string jsonstring = await GetAsync(id);
            // An empty string is the no-data signal. An empty Items array makes Items[0] throw,
            // and the catch turns that into the same blank result.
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
    public async Task<RejestracjaAplikacjiItem> AddItemAsync(RejestracjaAplikacjiItem item)
    {
        try
        {
            string jsonstring = Helpers.Json.Serializer.ItemToJson(item);
            jsonstring = await PostAsync(jsonstring);
            if (jsonstring != "")
            {
                RejestracjaAplikacji? lista;
                lista = JsonSerializer.Deserialize<RejestracjaAplikacji>(jsonstring, DTOptions.DateTime());
                if (lista != null)
                {
                    if (lista.Items != null)
                    {
                        // The reply's first item replaces the argument, which is how the caller
                        // learns the id the server assigned.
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
        // There is no try/catch and no check of the reply. The result is true whenever DeleteAsync
        // completes, and any exception it throws reaches the caller.
        await DeleteAsync(id);

        return await Task.FromResult(true);
    }

    //PutAsync
    // UpdateItemAsync(Item)
    //---------------------------------------------------------------------------------------------------------------

    public async Task<RejestracjaAplikacjiItem> UpdateItemAsync(RejestracjaAplikacjiItem item)
    {
        try
        {
            string jsonstring = Helpers.Json.Serializer.ItemToJson(item);
            jsonstring = await PutAsync(jsonstring);
            if (jsonstring != "")
            {
                RejestracjaAplikacji? lista;
                lista = JsonSerializer.Deserialize<RejestracjaAplikacji>(jsonstring, DTOptions.DateTime());
                if (lista != null)
                {
                    if (lista.Items != null)
                    {
                        // As in AddItemAsync, the reply's first item replaces the argument. On
                        // failure the caller gets back exactly what it sent.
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
