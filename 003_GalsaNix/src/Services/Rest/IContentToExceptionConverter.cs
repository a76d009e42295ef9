/*
 * Converts an HTTP response body into an exception object, asynchronously.
 */
using System.Net.Http;
using System.Threading.Tasks;



namespace GalsaNix.Services.Rest
{
    internal interface IContentToExceptionConverter
    {
        Task<System.Exception> DeserializeException(HttpContent content);
    }
}
