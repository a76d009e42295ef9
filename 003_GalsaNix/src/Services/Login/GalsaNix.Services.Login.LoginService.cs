/*
 * Signs the user in to the server by one of three paths (credentials, pretoken plus code, or
 * relogin on the current session), each posting a LoginRequest and passing the reply through
 * ProcessLoginResponse before LoggedIn is raised. That step fills the shared AppContext, stores or
 * clears the persistent session token, updates AppSettings and may load and pick a customer.
 * Logout runs the registered pre-logout tasks in order and then calls the server; the token is
 * removed and LoggedOut is raised even if either of those throws. Server events subscribed in the
 * constructor start a full logout, or a local logout only when the session expires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.Services.Context;
using GalsaNix.Services.DeviceInfo;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using GalsaNix.Services.Server;
using GalsaNix.Services.Session;
using GalsaNix.Services.Settings;
using GalsaNix.Services.UserProfile;
using PreloginResponse = GalsaNix.Services.UserProfile.PreloginResponse;

namespace GalsaNix.Services.Login
{
    internal class LoginService : ILoginService
    {
        private const string Tag = nameof(LoginService);
        private readonly IDeviceInfoProvider _deviceInfoProvider;
        private readonly IAppContext AppContext;
        private readonly IAppInfoService AppInfoService;
        private readonly IAppSettings AppSettings;
        private readonly ITalvatroServer TalvatroServer;
        private readonly ILogService LogService;
        private readonly ISessionManager SessionManager;

        public LoginService(
            ITalvatroServer talvatroServer,
            ISessionManager sessionManager,
            IAppContext appContext,
            ILogService logService,
            IDeviceInfoProvider deviceInfoProvider,
            IAppInfoService appInfoService,
            IAppSettings appSettings)
        {
            TalvatroServer = talvatroServer;
            SessionManager = sessionManager;
            AppContext = appContext;
            _deviceInfoProvider = deviceInfoProvider;
            LogService = logService;
            AppInfoService = appInfoService;
            AppSettings = appSettings;

            // A forced logout runs the whole LogoutAsync flow, while session expiry only clears
            // the token locally and raises LoggedOut.
            TalvatroServer.ForceLogoutRequired += TalvatroServer_ForceLogoutRequired;
            TalvatroServer.SessionExpired += TalvatroServer_SessionExpired;

            // The list is created empty and exposed without a setter, so callers add to this same
            // instance; its tasks run in insertion order during logout.
            PreLogoutTasks = new List<Func<Task>>();
        }

        public event EventHandler LoggedIn;

        public event EventHandler<LogoutEventArgs> LoggedOut;

        public bool IsLoggingOut { get; private set; }

        /// <summary>
        /// customerId goes through Convert.ToInt32, so null becomes 0 and a non-numeric string
        /// throws FormatException before any request is sent. AppType joins model and OS version
        /// with a slash, e.g. "Pixel 7" and "14" give "Pixel 7/14".
        /// </summary>
        public async Task LoginAsync(string loginName, string password, string customerId, string bluetoothAddress, CancellationToken cancellationToken)
        {
            var loginRequest = new LoginRequest
            {
                UserName = loginName,
                Password = password,
                Customer = new Customer { Id = Convert.ToInt32(customerId) },
                AppVersion = AppInfoService.AppVersion,
                AppType = _deviceInfoProvider.PhoneModel + "/" + _deviceInfoProvider.OSVersion,
                AppName = AppInfoService.AppName,
                BluetoothAddress = bluetoothAddress
            };

            LogService.Log(Tag, nameof(LoginAsync));

            var loginResponse = await TalvatroServer.PostAsync<LoginResponse, LoginRequest>("/login", loginRequest, cancellationToken, new TalvatroServerRequestConfig { AddToken = false }).ConfigureAwait(false);

            // ProcessLoginResponse must finish first so LoggedIn subscribers see the new
            // AppContext and token; if it throws, LoggedIn is not raised.
            await ProcessLoginResponse(loginResponse, cancellationToken).ConfigureAwait(false);

            OnLoggedIn();
        }

        /// <summary>
        /// Same flow as the credential login, but sends a pretoken and code in place of user name,
        /// password and customer.
        /// </summary>
        public async Task LoginAsync(string pretoken, string code, string bluetoothAddress, CancellationToken cancellationToken)
        {
            var loginRequest = new LoginRequest
            {
                Code = code,
                Pretoken = pretoken,
                AppVersion = AppInfoService.AppVersion,
                AppType = _deviceInfoProvider.PhoneModel + "/" + _deviceInfoProvider.OSVersion,
                AppName = AppInfoService.AppName,
                BluetoothAddress = bluetoothAddress
            };

            LogService.Log(Tag, nameof(LoginAsync));

            var loginResponse = await TalvatroServer.PostAsync<LoginResponse, LoginRequest>("/login", loginRequest, cancellationToken, new TalvatroServerRequestConfig { AddToken = false }).ConfigureAwait(false);

            await ProcessLoginResponse(loginResponse, cancellationToken).ConfigureAwait(false);

            OnLoggedIn();
        }

        public async Task ReloginAsync(string bluetoothAddress, CancellationToken cancellationToken)
        {
            var loginRequest = new LoginRequest
            {
                AppVersion = AppInfoService.AppVersion,
                AppType = _deviceInfoProvider.PhoneModel + "/" + _deviceInfoProvider.OSVersion,
                AppName = AppInfoService.AppName,
                BluetoothAddress = bluetoothAddress
            };

            LogService.Log(Tag, nameof(ReloginAsync));

            // The config is null here, unlike the login calls, which explicitly set AddToken to
            // false.
            var loginResponse = await TalvatroServer.PostAsync<LoginResponse, LoginRequest>("/relogin", loginRequest, cancellationToken, null).ConfigureAwait(false);

            await ProcessLoginResponse(loginResponse, cancellationToken).ConfigureAwait(false);

            OnLoggedIn();
        }

        /// <summary>
        /// Returns the server task without awaiting it; department is parsed with Convert.ToInt32
        /// like customerId, so it must be numeric or null.
        /// </summary>
        public Task<PreloginResponse> PreLoginAsync(string loginName, string password, string department, CancellationToken cancellationToken)
        {
            var prereqvest = new PreloginRequest
            {
                CustommerId = Convert.ToInt32(department),
                Login = loginName,
                Password = password
            };

            return TalvatroServer.PostAsync<PreloginResponse, PreloginRequest>("/prelogin", prereqvest, cancellationToken, new TalvatroServerRequestConfig { AddToken = false });
        }

        public async Task ChangeCustomerAsync(Customer customer, CancellationToken cancellationToken)
        {
            // Posts no body; the returned config replaces user, security and mobile config, while
            // Message and the session token stay as they are.
            var loginConfig = await TalvatroServer.PostAsync<LoginConfig, object>($"/changeCustomer/{customer.Id}", null, cancellationToken, null).ConfigureAwait(false);
            AppContext.User = loginConfig.User;
            AppContext.SecurityConfig = loginConfig.SecurityConfig;
            AppContext.MobileConfig = loginConfig.MobileConfig;

            CustomerChanged?.Invoke(this, EventArgs.Empty);
        }


        public event EventHandler CustomerChanged;

        public event EventHandler<ExternalAuthResult> ExternalAuthResultEvent;
        public List<Func<Task>> PreLogoutTasks { get; }

        /// <summary>
        /// IsLoggingOut is true only while the pre-logout tasks and the server call run, and is
        /// false again before the token is removed and LoggedOut fires.
        /// </summary>
        public async Task LogoutAsync(CancellationToken cancellationToken)
        {
            LogService.Log(Tag, nameof(LogoutAsync));
            try
            {
                IsLoggingOut = true;

                await PreLogout().ConfigureAwait(false);

                // The empty catch swallows any failure here, cancellation included, so the local
                // logout below still happens; a throwing pre-logout task also skips the remaining
                // tasks and the server call.
                await TalvatroServer.GetAsync<object>("/logout", cancellationToken, null).ConfigureAwait(false);


            }
            catch
            {
            }
            finally
            {
                IsLoggingOut = false;
            }

            SessionManager.RemoveSessionToken();
            OnLoggedOut(false);
        }


        private async Task ProcessLoginResponse(LoginResponse loginResponse, CancellationToken cancellationToken)
        {
            AppContext.User = loginResponse.User;
            AppContext.SecurityConfig = loginResponse.SecurityConfig;
            AppContext.MobileConfig = loginResponse.MobileConfig;
            AppContext.Message = loginResponse.Message;

            // The flag is read from the config just copied from the response; a null
            // SecurityConfig throws NullReferenceException here. In both branches the in-memory
            // token is set on the next step.
            if (AppContext.SecurityConfig.UsePersistentSession)
            {
                SessionManager.SaveSessionToken(loginResponse.Token, loginResponse.SecurityConfig.SessionLifetime);
            }
            else
            {
                SessionManager.RemoveSessionToken();
            }

            SessionManager.SessionToken = loginResponse.Token;

            AppSettings.LastVersion = loginResponse.LastVersion;
            AppSettings.UpdateURL = loginResponse.UpdateURL;

            // A missing customer or a PRIVATE one gives Private, any other type gives Corporate;
            // GetCustomersAsync reads this value, so it must be set first.
            AppSettings.Type = AppContext.SecurityConfig.Customer == null || AppContext.SecurityConfig.Customer.Type == CustomerType.PRIVATE
                                ? CorporatePrivateType.Private
                                : CorporatePrivateType.Corporate;

            await GetCustomersAsync(cancellationToken).ConfigureAwait(false);

            AppSettings.HasEverSuccessfullyLoggedIn = true;

            // Runs after the customer lookup and overrides whatever mode the server sent,
            // including after a ChangeCustomerAsync replaced MobileConfig.
            AppContext.MobileConfig.MobileMode = MobileMode.SINGLE;
        }

        private async Task GetCustomersAsync(CancellationToken cancellationToken)
        {
            // Reset first so that a corporate user, or one without customer choice, ends with an
            // empty array rather than the previous user's list.
            AppContext.Customers = new Customer[0];

            if (AppSettings.Type != CorporatePrivateType.Private)
            {
                return;
            }

            if (AppContext.SecurityConfig.CustomerChoise)
            {
                AppContext.Customers = await TalvatroServer.GetAsync<Customer[]>(
                    $"/customers/search/by/permission/{PermissionType.UNIT_OWNER}", cancellationToken, null).ConfigureAwait(false);

                // When customers came back but none is set yet, the first is selected;
                // ChangeCustomerAsync replaces SecurityConfig and raises CustomerChanged before
                // LoggedIn fires.
                if (AppContext.Customers.Any() && AppContext.SecurityConfig.Customer == null)
                {
                    await ChangeCustomerAsync(AppContext.Customers[0], cancellationToken).ConfigureAwait(false);
                }
            }
        }

        private void OnLoggedIn()
        {
            // The handler is copied to a local so that an unsubscribe between the check and the
            // call cannot leave it null; the event is logged only when there are subscribers.
            var handler = LoggedIn;
            if (handler != null)
            {
                LogService.LogEvent(Tag, nameof(LoggedIn));
                handler.Invoke(this, EventArgs.Empty);
            }
        }

        private async Task PreLogout()
        {
            LogService.Log(Tag, nameof(PreLogout));

            // Each task is awaited before the next starts; changing the list during enumeration
            // throws, and LogoutAsync swallows that.
            foreach (var task in PreLogoutTasks)
            {
                await task().ConfigureAwait(false);
            }
        }

        private void OnLoggedOut(bool shouldExcuse)
        {
            var handler = LoggedOut;
            if (handler != null)
            {
                LogService.LogEvent(Tag, nameof(LoggedOut));
                handler.Invoke(this, new LogoutEventArgs(shouldExcuse));
            }
        }

        /// <summary>
        /// async void because it is an event handler; LogoutAsync catches failures from the tasks
        /// and the server call, and the default token means this logout cannot be cancelled.
        /// </summary>
        private async void TalvatroServer_ForceLogoutRequired(object sender, EventArgs e)
        {
            await LogoutAsync(default(CancellationToken)).ConfigureAwait(false);
        }

        /// <summary>
        /// Skips the pre-logout tasks and the /logout call, and sets ShouldExcuse to true, where
        /// LogoutAsync passes false.
        /// </summary>
        private void TalvatroServer_SessionExpired(object sender, EventArgs e)
        {
            SessionManager.RemoveSessionToken();

            OnLoggedOut(true);
        }

        public async Task<List<AuthProvider>> GetAuthProvidersAsync(string customerId, CancellationToken cancellationToken)
        {
            // customerId is appended as given, without encoding; null or empty omits the query,
            // and "42" gives "/oauth/providers?customerId=42".
            return await TalvatroServer.GetAsync<List<AuthProvider>>("/oauth/providers"+(string.IsNullOrEmpty(customerId)?"":"?customerId="+customerId), cancellationToken, null);
        }

        public void OnExternalAuthResultEvent(ExternalAuthResult externalAuthResult)
        {
            // Does nothing when there are no subscribers.
            ExternalAuthResultEvent?.Invoke(this, externalAuthResult);
        }
    }

    /// <summary>
    /// ShouldExcuse is true only for the session-expiry path and false for LogoutAsync.
    /// </summary>
    public class LogoutEventArgs : EventArgs
    {
        public LogoutEventArgs(bool shouldExcuse)
        {
            ShouldExcuse = shouldExcuse;
        }

        public bool ShouldExcuse { get; private set; }
    }
}
