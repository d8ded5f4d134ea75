using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

using RenriVik.Helpers.Json;

namespace RenriVik.Helpers
{
    /// <summary>
    /// Obsługuje żądania HTTP
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IRestBase<T>
    {
        /// <summary>
        /// Pobiera jeden obiekt o wskazanym Id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Task<T> GetItemAsync(string id);
        /// <summary>
        /// Pobiera kolekcję obiektów
        /// </summary>
        /// <returns></returns>
        Task<ObservableCollection<T>> GetItemsAsync(Dictionary<string, string> queryParam);
        /// <summary>
        /// Dodaje obiekt do kolekcji i zwraca jego kopie zapasową z uzupełnionymi właściwościami z serwera (np. Id)
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        Task<T> AddItemAsync(T item);
        /// <summary>
        /// Zmienia właściwości obiektu na serwerze, istniejącego od indeksie Id
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        Task<T> UpdateItemAsync(T item);
        /// <summary>
        /// Usuwa obiekt o indeksie Id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Task<bool> DeleteItemAsync(string id);
    }
}
