/*
 * Declares the HTTP verbs against a host and relative path, with the caller choosing per call how
 * the request body is written and how the response is read, using the JSON or byte-array converter
 * pairs the service exposes.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;


namespace GalsaNix.Services.Rest
{
    internal interface IRestService
    {
        /// <summary>
        /// This one is settable, unlike the fixed JSON converters, so the decoder used for error
        /// bodies can be swapped at run time.
        /// </summary>
        IContentToExceptionConverter ExceptionConverter { get; set; }

        IObjectToContentConverter JsonObjectToContentConverter { get; }
        IContentToObjectConverter JsonContentToObjectConverter { get; }
        IContentToExceptionConverter JsonExceptionConverter { get; }

        IObjectToContentConverter ByteArrayObjectToContentConverter { get; }
        IContentToObjectConverter ByteArrayContentToObjectConverter { get; }

        /// <summary>
        /// Each call yields the deserialized response paired with a long value. DeleteAsync returns
        /// only that long, since it reads no response body.
        /// </summary>
        Task<Tuple<ResponseType, long>> GetAsync<ResponseType>(Uri host, string uri, IContentToObjectConverter contentToObjectConverter, CancellationToken cancellationToken)
            where ResponseType : class;

        Task<Tuple<ResponseType, long>> PostAsync<RequestType, ResponseType>(Uri host, string uri, RequestType data, IObjectToContentConverter objectToContentConverter, IContentToObjectConverter contentToObjectConverter, CancellationToken cancellationToken)
           where ResponseType : class;

        Task<long> DeleteAsync(Uri host, string uri, object data, IObjectToContentConverter objectToContentConverter, CancellationToken cancellationToken);

        Task<Tuple<ResponseType, long>> PutAsync<RequestType, ResponseType>(Uri host, string uri, RequestType data, IObjectToContentConverter objectToContentConverter, IContentToObjectConverter contentToObjectConverter, CancellationToken cancellationToken)
        where ResponseType : class;
    }
}
