using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading.Tasks;

using RenriVik.Helpers.Json;

namespace RenriVik.Helpers
{
    /// <summary>
    /// Same member set as IRestBase&lt;T&gt;; both contracts have to stay in step for services that
    /// implement one or both.
    /// </summary>
    public interface IRest<T>
    {
        /// <summary>
        /// Pobiera jeden obiekt o indeksie Id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Task<T> GetItemAsync(string id);
        /// <summary>
        /// Pobiera wszystkie obiekty o ustalonym kryterium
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
        /// Modyfikuje jeden obiekt o indeksie Id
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
