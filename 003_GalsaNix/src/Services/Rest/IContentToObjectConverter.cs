/*
 * Reads an HTTP response body asynchronously into an object of the caller's chosen type.
 */
using System.Net.Http;
using System.Threading.Tasks;


namespace GalsaNix.Services.Rest
{
    internal interface IContentToObjectConverter
    {
        Task<T> Deserialize<T>(HttpContent content);
    }
}
