/*
 * Wraps a typed value as HTTP content ready to be sent in a request.
 */
using System.Net.Http;


namespace GalsaNix.Services.Rest
{
    internal interface IObjectToContentConverter
    {
        HttpContent Serialize<T>(T data);
    }
}
