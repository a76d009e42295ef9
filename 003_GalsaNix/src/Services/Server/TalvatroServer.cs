/*
 * Sends REST requests to the server and applies shared rules to each one. The GET, POST, PUT and
 * DELETE methods only wrap an IRestService call in a lambda. TemplateServerRequest checks
 * reachability, builds the path with token and API key, and picks body converters from the config.
 * It then runs the lambda against the host and port from IHostProvider and records the returned
 * server time. A ServerException is logged and may raise an event before it is rethrown, except
 * RefreshKeys, which repeats the request.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.Services.Logs;
using GalsaNix.Services.NetworkConnectivity;
using GalsaNix.Services.Rest;
using GalsaNix.Services.Session;

namespace GalsaNix.Services.Server
{
    internal class TalvatroServer : ITalvatroServer
    {
        private const string Tag = "TalvatroServer";
        private readonly IAppInfoService AppInfoService;
        private readonly ITalvatroServerDateTimeHelper TalvatroServerDateTimeHelper;
        private readonly IHostProvider HostProvider;
        private readonly ILogService LogService;
        private readonly INetworkConnectivityService NetworkConnectivityService;
        private readonly IRestService RestService;
        private readonly ISessionManager SessionManager;

        public TalvatroServer(IRestService restService, IAppInfoService appInfoService, ISessionManager sessionManager, ITalvatroServerDateTimeHelper talvatroServerDateTimeHelper,
                           ILogService logService, INetworkConnectivityService networkConnectivityService, IHostProvider hostProvider)
        {
            RestService = restService;
            // Switches the injected REST service to its JSON exception converter. The assignment
            // changes that IRestService instance for every other holder of it too.
            RestService.ExceptionConverter = RestService.JsonExceptionConverter;
            SessionManager = sessionManager;
            TalvatroServerDateTimeHelper = talvatroServerDateTimeHelper;
            LogService = logService;
            NetworkConnectivityService = networkConnectivityService;
            AppInfoService = appInfoService;
            HostProvider = hostProvider;
        }

        /// <summary>
        /// Raised from HandleServerException. Because the request is awaited with
        /// ConfigureAwait(false), handlers may run on a thread-pool thread rather than in the
        /// caller's context.
        /// </summary>
        public event EventHandler SessionExpired;
        public event EventHandler ForceLogoutRequired;
        public event EventHandler RefreshKeysRequired;

        public Task<ResponseType> GetAsync<ResponseType>(string uri, CancellationToken cancellationToken, TalvatroServerRequestConfig config = null)
            where ResponseType : class
        {
            // Each lambda receives the base URI, the formatted path and both converters. It
            // returns the response paired with the server time in Unix milliseconds.
            return TemplateServerRequest<ResponseType>(uri, config, async (host, link, objectToContentConverter, contentToObjectConverter) =>
            {
                return await RestService.GetAsync<ResponseType>(host, link, contentToObjectConverter, cancellationToken);
            });
        }

        public Task<ResponseType> PostAsync<ResponseType, RequestType>(string uri, RequestType data, CancellationToken cancellationToken, TalvatroServerRequestConfig config = null)
            where ResponseType : class
        {
            return TemplateServerRequest<ResponseType>(uri, config, async (host, link, objectToContentConverter, contentToObjectConverter) =>
            {
                return await RestService.PostAsync<RequestType, ResponseType>(host, link, data, objectToContentConverter, contentToObjectConverter, cancellationToken);
            });
        }

        public Task DeleteAsync<RequestType>(string uri, RequestType data, CancellationToken cancellationToken, TalvatroServerRequestConfig config = null)
            where RequestType : class
        {
            return TemplateServerRequest<object>(uri, config, async (host, link, objectToContentConverter, contentToObjectConverter) =>
            {
                // No response body is read; the null result is paired with the server time so the
                // clock offset is still updated.
                var serverTime = await RestService.DeleteAsync(host, link, data, objectToContentConverter, cancellationToken);
                return new Tuple<object, long>(null, serverTime);
            });
        }

        public Task<ResponseType> PutAsync<RequestType, ResponseType>(string uri, RequestType data, CancellationToken cancellationToken, TalvatroServerRequestConfig config = null)
            where ResponseType : class
        {
            return TemplateServerRequest<ResponseType>(uri, config, async (host, link, objectToContentConverter, contentToObjectConverter) =>
            {
                return await RestService.PutAsync<RequestType, ResponseType>(host, link, data, objectToContentConverter, contentToObjectConverter, cancellationToken);
            });
        }

        private string FormatUri(string uri, bool addToken)
        {
            // Prefixes api with no separator. Each later parameter uses ? or & depending on
            // whether a query already exists, so /locks?x=1 with token t and API key k becomes
            // api/locks?x=1&token=t&apikey=k.
            var formattedUrl = "api" + uri;
            if (addToken)
            {
                formattedUrl += (formattedUrl.Contains("?") ? "&" : "?") + "token=" + SessionManager.SessionToken;
            }
            if (!string.IsNullOrEmpty(AppInfoService.ApiKey))
            {
                formattedUrl += (formattedUrl.Contains("?") ? "&" : "?") + "apikey=" + AppInfoService.ApiKey;
            }
            return formattedUrl;
        }

        private async Task<TResponseType> TemplateServerRequest<TResponseType>(string uri, TalvatroServerRequestConfig config, Func<Uri, string, IObjectToContentConverter, IContentToObjectConverter, Task<Tuple<TResponseType, long>>> taskFactory) where TResponseType : class
        {
            // Throws before any formatting or sending. With a host provider whose CanBeReached is
            // false, this check always passes.
            if (!(await NetworkConnectivityService.IsTalvatroServerReachable())) { throw new NoNetworkAvailableException(); }
            // A null config means the defaults: token appended, and JSON request and response
            // bodies.
            config = config ?? new TalvatroServerRequestConfig();
            // Formatted once, before the loop, so a repeated request reuses the same path and
            // token.
            uri = FormatUri(uri, config.AddToken);
            TResponseType result = default(TResponseType);
            bool shouldRepeat;
            do
            {
                shouldRepeat = false;
                // Chosen again on every pass from the same config, so a repeat uses the same
                // converters.
                IObjectToContentConverter objectToContentConverter = null;
                IContentToObjectConverter contentToObjectConverter = null;
                switch (config.RequestContentType)
                {
                    case TalvatroServerRequestConfig.ContentType.Json:
                        objectToContentConverter = RestService.JsonObjectToContentConverter;
                        break;

                    case TalvatroServerRequestConfig.ContentType.ByteArray:
                        objectToContentConverter = RestService.ByteArrayObjectToContentConverter;
                        break;
                }
                switch (config.ResponseContentType)
                {
                    case TalvatroServerRequestConfig.ContentType.Json:
                        contentToObjectConverter = RestService.JsonContentToObjectConverter;
                        break;

                    case TalvatroServerRequestConfig.ContentType.ByteArray:
                        contentToObjectConverter = RestService.ByteArrayContentToObjectConverter;
                        break;
                }
                try
                {
                    var result_serverTime = await taskFactory(new Uri(string.Format("{0}:{1}", HostProvider.HostUrl, HostProvider.Port)), uri,
                                                              objectToContentConverter, contentToObjectConverter).ConfigureAwait(false);
                    result = result_serverTime.Item1;
                    // Every successful response resets the clock offset held by the date-time
                    // helper.
                    TalvatroServerDateTimeHelper.ServerTimeUtcMillisecondsUnix = result_serverTime.Item2;
                }
                catch (Server.ServerException e)
                {
                    if (e is FatalServerException) { throw; }
                    HandleServerException(e);
                    // Events have already fired synchronously. continue jumps to the while test,
                    // which finds shouldRepeat true and sends the request again.
                    if (e.ExceptionType == ServerExceptionType.RefreshKeys) { shouldRepeat = true; continue; }
                    // Other non-fatal types propagate to the caller after logging and any event.
                    throw;
                }
            } while (shouldRepeat);
            return result;
        }

        /// <summary>
        /// Logs every non-fatal ServerException. Only ForceLogout, SessionExpired and RefreshKeys
        /// raise an event; other types are only logged.
        /// </summary>
        private void HandleServerException(ServerException e)
        {
            LogService.LogException(Tag, e);
            switch (e.ExceptionType)
            {
                case ServerExceptionType.ForceLogout:
                    OnForceLogoutRequired();
                    break;

                case ServerExceptionType.SessionExpired:
                    OnSessionExpired();
                    break;

                case ServerExceptionType.RefreshKeys:
                    OnRefreshKeysRequired();
                    break;
            }
        }

        /// <summary>
        /// Each raiser logs the event name before invoking its handlers; with no subscribers, only
        /// the log entry remains.
        /// </summary>
        private void OnForceLogoutRequired()
        {
            LogService.LogEvent(Tag, "ForceLogoutRequired");
            ForceLogoutRequired?.Invoke(this, EventArgs.Empty);
        }

        private void OnSessionExpired()
        {
            LogService.LogEvent(Tag, "SessionExpired");
            SessionExpired?.Invoke(this, EventArgs.Empty);
        }

        private void OnRefreshKeysRequired()
        {
            LogService.LogEvent(Tag, "RefreshKeysRequired");
            RefreshKeysRequired?.Invoke(this, EventArgs.Empty);
        }
    }
}
