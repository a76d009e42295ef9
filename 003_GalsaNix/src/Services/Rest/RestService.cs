/*
 * Runs HTTP requests against a given host and turns each response into an object plus a server
 * timestamp. Each public verb method hands TemplateRequest a factory that issues the call on a new
 * HttpClient. TemplateRequest checks cancellation, logs, and either deserializes a success body
 * with the caller's converter or throws the exception that ExceptionConverter builds from a failed
 * body, mapping WebException to FatalServerException. Body conversion is pluggable: the JSON
 * converter handles text bodies and error payloads, and the byte-array converter handles raw bytes
 * with a MIME type from IImageProcessor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Server;
using GalsaNix.Services.Settings;
using Newtonsoft.Json;

using ModernHttpClient;

namespace GalsaNix.Services.Rest
{
    internal class RestService : IRestService
    {
        private const string Tag = "RestService";

        private readonly IAppSettings AppSettings;

        private readonly ILogService LogService;

        private readonly IImageProcessor ImageProcessor;

        /// <summary>
        /// Applied to every HttpClient this service creates; HttpClient cancels a request still
        /// running after 30 seconds.
        /// </summary>
        readonly TimeSpan HTTP_TIMEOUT = TimeSpan.FromSeconds(30);

        public RestService(ILogService logService, IAppSettings appSettings, IImageProcessor imageProcessor)
        {
            LogService = logService;
            AppSettings = appSettings;
            ImageProcessor = imageProcessor;

            // One JsonContentToObjectConverter class serves as serializer, deserializer and error
            // converter, since it implements all three interfaces; the byte-array class likewise
            // covers both directions.
            JsonObjectToContentConverter = new JsonContentToObjectConverter(logService);
            JsonContentToObjectConverter = new JsonContentToObjectConverter(logService);
            JsonExceptionConverter = new JsonContentToObjectConverter(logService);

            ByteArrayObjectToContentConverter = new ByteArrayContentToObjectConverter(imageProcessor);
            ByteArrayContentToObjectConverter = new ByteArrayContentToObjectConverter(imageProcessor);
        }

        public IObjectToContentConverter JsonObjectToContentConverter { get; }

        public IContentToObjectConverter JsonContentToObjectConverter { get; }

        public IContentToExceptionConverter JsonExceptionConverter { get; }

        public IObjectToContentConverter ByteArrayObjectToContentConverter { get; }

        public IContentToObjectConverter ByteArrayContentToObjectConverter { get; }

        /// <summary>
        /// This is the converter TemplateRequest uses for non-success responses; the constructor
        /// does not assign it, so it has to be set before any request returns an error status.
        /// </summary>
        public IContentToExceptionConverter ExceptionConverter { get; set; }

        /// <summary>
        /// Returns the deserialized body together with the value from GetServerTime; uri is
        /// relative to host.
        /// </summary>
        public Task<Tuple<ResponseType, long>> GetAsync<ResponseType>(Uri host, string uri, IContentToObjectConverter contentToObjectConverter, CancellationToken cancellationToken)
            where ResponseType : class
        {
            return TemplateRequest<ResponseType>("GET", host, uri, contentToObjectConverter, cancellationToken, (httpClient) =>
                    httpClient.GetAsync(uri, cancellationToken));
        }

        public Task<Tuple<ResponseType, long>> PostAsync<RequestType, ResponseType>(Uri host, string uri, RequestType data, IObjectToContentConverter objectToContentConverter, IContentToObjectConverter contentToObjectConverter, CancellationToken cancellationToken)
            where ResponseType : class
        {
            return TemplateRequest<ResponseType>("POST", host, uri, contentToObjectConverter, cancellationToken, (httpClient) =>
                httpClient.PostAsync(uri, objectToContentConverter.Serialize(data), cancellationToken));
        }

        public async Task<long> DeleteAsync(Uri host, string uri, object data, IObjectToContentConverter objectToContentConverter, CancellationToken cancellationToken)
        {
            // HttpClient.DeleteAsync cannot send a body, so the request message is built by hand,
            // and its relative URI is resolved against the client's BaseAddress. The response body
            // is read with the JSON converter and dropped, and only the server time is returned.
            var result = await TemplateRequest<object>("DELETE", host, uri, JsonContentToObjectConverter, cancellationToken, httpClient =>
            {
                var relativeUrl = new Uri(uri, UriKind.Relative);
                return httpClient.SendAsync(new HttpRequestMessage
                {
                    Method = HttpMethod.Delete,
                    RequestUri = relativeUrl,
                    Content = objectToContentConverter.Serialize(data)
                }, cancellationToken);
            }).ConfigureAwait(false);
            return result.Item2;
        }

        public Task<Tuple<ResponseType, long>> PutAsync<RequestType, ResponseType>(Uri host, string uri, RequestType data, IObjectToContentConverter objectToContentConverter, IContentToObjectConverter contentToObjectConverter, CancellationToken cancellationToken)
            where ResponseType : class
        {
            return TemplateRequest<ResponseType>("PUT", host, uri, contentToObjectConverter, cancellationToken, (httpClient) =>
                httpClient.PutAsync(uri, objectToContentConverter.Serialize(data), cancellationToken));
        }

        HttpClient CreateHttpClient(Uri host)
        {
            // Each request gets its own client and native handler, and TemplateRequest disposes
            // them; Accept-Language carries the current culture name, for example "de-DE".
            var httpClient = new HttpClient(new NativeMessageHandler())
            {
                BaseAddress = host,
                Timeout = HTTP_TIMEOUT
            };

            httpClient.DefaultRequestHeaders.AcceptLanguage.Add(new StringWithQualityHeaderValue(AppSettings.CultureInfo.Name));

            return httpClient;
        }

        private async Task<Tuple<ResponseType, long>> TemplateRequest<ResponseType>(string method, Uri host, string uri, IContentToObjectConverter contentToObjectConverter, CancellationToken cancellationToken, Func<HttpClient, Task<HttpResponseMessage>> taskFactory)
        {
            // Checked before logging or connecting, so an already-cancelled token makes no
            // request.
            cancellationToken.ThrowIfCancellationRequested();
            LogService.Log(Tag, "{0} {1}{2}", method, host, uri);
            try
            {
                using (var httpClient = CreateHttpClient(host))
                {
                    // The response is disposed once this block ends, so the converters must finish
                    // reading the content before they return.
                    using (var response = await taskFactory.Invoke(httpClient).ConfigureAwait(false))
                    {
                        // Checked again after the response arrives, so a late result for a
                        // cancelled token is dropped.
                        cancellationToken.ThrowIfCancellationRequested();
                        if (response.IsSuccessStatusCode)
                        {
                            return new Tuple<ResponseType, long>(await contentToObjectConverter.Deserialize<ResponseType>(response.Content), GetServerTime(response.Headers));
                        }
                        else
                        {
                            // The awaited converter returns an exception object, which is thrown
                            // here and then passes through the catch below like any other failure.
                            throw await ExceptionConverter.DeserializeException(response.Content);
                        }

                    }
                }
            }
            catch (Exception x)
            {
                // Every failure, including server errors and cancellation, is written to the log
                // file before it is rethrown.
                LogService.LogToFileAsync("error:" + x.ToString() + "; stacktrace:" + x.StackTrace);
                // Only WebException is replaced by FatalServerException, which drops the original;
                // all other exceptions keep their type.
                if (x is WebException)
                {
                    throw new FatalServerException();
                }
                else
                {
                    throw x;
                }
            }
        }

        private Int64 GetServerTime(HttpResponseHeaders headers)
        {
            var serverDate = String.Empty;

            IEnumerable<string> outValues;

            // A custom X-Unix-Date header, when present and non-empty, wins over the standard Date
            // header and is returned as parsed, with no conversion.
            if (headers.TryGetValues("X-Unix-Date", out outValues))
            {
                serverDate = outValues.FirstOrDefault();
            }

            if (String.IsNullOrEmpty(serverDate))
            {
                // Converts the Date header to milliseconds since 1970-01-01 UTC, so a Date one
                // minute after that point gives 60000. With neither header present, Date.Value
                // throws InvalidOperationException.
                return (Int64)(headers.Date.Value.UtcDateTime - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
            }
            else
            {
                // Int64.Parse throws FormatException for a non-numeric header value.
                return Int64.Parse(serverDate);
            }
        }
    }

    /// <summary>
    /// JSON converter for request bodies, response bodies and error bodies; it logs data sizes, and
    /// for errors the full body.
    /// </summary>
    internal class JsonContentToObjectConverter : IObjectToContentConverter, IContentToObjectConverter, IContentToExceptionConverter
    {
        private const String TAG = "JsonContentToObjectConverter";

        private readonly ILogService LogService;

        public JsonContentToObjectConverter(ILogService logService)
        {
            LogService = logService;
        }

        public async Task<Exception> DeserializeException(HttpContent content)
        {
            var data = await content.ReadAsStringAsync().ConfigureAwait(false);
            LogService.Log(TAG, "Data : {0}", data);
            // An empty error body becomes FatalServerException; anything else is parsed as a
            // ServerError and wrapped in ServerException.
            return String.IsNullOrEmpty(data)
                ? (Exception)new FatalServerException()
                : (Exception)new ServerException(JsonConvert.DeserializeObject<GalsaNix.Services.Server.ServerError>(data));
        }

        public async Task<T> Deserialize<T>(HttpContent content)
        {
            var data = await content.ReadAsStringAsync().ConfigureAwait(false);
            LogService.Log(TAG, "Data length : {0}", (data ?? String.Empty).Length);
            // Only the body length is logged here, unlike error bodies, which are logged in full.
            return JsonConvert.DeserializeObject<T>(data);
        }

        public HttpContent Serialize<T>(T data)
        {
            // Indented JSON, sent as UTF-8 with media type application/json.
            var text = JsonConvert.SerializeObject(data, Formatting.Indented);
            LogService.Log(TAG, "Data length : {0}", (text ?? String.Empty).Length);
            return new StringContent(text, System.Text.Encoding.UTF8, "application/json");
        }
    }

    /// <summary>
    /// Handles raw binary bodies, with the outgoing content type taken from IImageProcessor's MIME
    /// lookup on the bytes.
    /// </summary>
    internal class ByteArrayContentToObjectConverter : IObjectToContentConverter, IContentToObjectConverter
    {
        private IImageProcessor imageProcessor;

        public ByteArrayContentToObjectConverter(IImageProcessor imageProcessor)
        {
            this.imageProcessor = imageProcessor;
        }

        public async Task<T> Deserialize<T>(HttpContent content)
        {
            // Only byte[] is supported as a result type; any other T is rejected before the body
            // is read.
            if (typeof(T) != typeof(byte[]))
            {
                throw new NotSupportedException();
            }

            // The cast goes through object because C# cannot convert byte[] straight to an open
            // type parameter T.
            return (T)((object)(await content.ReadAsByteArrayAsync().ConfigureAwait(false)));
        }

        public HttpContent Serialize<T>(T data)
        {
            // Data that is not a byte[] becomes null here, and ByteArrayContent then throws
            // ArgumentNullException.
            var content = new ByteArrayContent(data as byte[]);
            content.Headers.ContentType = new MediaTypeWithQualityHeaderValue(imageProcessor.getImageMimeType(data as byte[]));
            return content;
        }
    }
}
