/*
 * Wraps the server calls for user sign-up: registering a mobile number, confirming a code or
 * password, requesting a new SMS, changing the password, creating a customer profile and checking
 * discovered units. Each method makes a single post to a fixed path. Only the mobile number step
 * keeps state: it posts with AddToken turned off and stores the reply's pretoken as the session
 * token.
 */
using System;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.Services.Server;
using GalsaNix.Services.Session;
using Newtonsoft.Json;
using GalsaNix.Services.Models;
using System.Linq;
using Newtonsoft.Json.Linq;
using GalsaNix.Services.Logs;
using GalsaNix.Services.DeviceInfo;

namespace GalsaNix.Services.Registration
{
    class RegistrationService : IRegistrationService
    {
        private const string Tag = "RegistrationService";
        private readonly ITalvatroServer TalvatroServer;
        private readonly ISessionManager SessionManager;
        private readonly ILogService LogService;
        private readonly IDeviceInfoProvider _deviceInfoProvider;
        private readonly IAppInfoService AppInfoService;

        public RegistrationService(ITalvatroServer talvatroServer, ISessionManager sessionManager,
            ILogService logService, IDeviceInfoProvider deviceInfoProvider, IAppInfoService appInfoService)
        {
            this.TalvatroServer = talvatroServer;
            this.SessionManager = sessionManager;
            _deviceInfoProvider = deviceInfoProvider;
            LogService = logService;
            AppInfoService = appInfoService;
        }

        public async Task<bool> ConfirmMobileNumberAsync(string phoneNumber, string bluetoothAddress, CancellationToken cancellationToken)
        {
            RegistrationRequest body = new RegistrationRequest
            {
                Mobile = phoneNumber,
                AppVersion = AppInfoService.AppVersion,
                AppType = $"{_deviceInfoProvider.PhoneModel}/{_deviceInfoProvider.OSVersion}",
                AppName = AppInfoService.AppName,
                BluetoothAddress = bluetoothAddress
            };

            LogService.Log(Tag,nameof(ConfirmMobileNumberAsync));
            // This is the only request here that passes a config, turning AddToken off; every
            // other call uses the default.
            var response = await TalvatroServer.PostAsync<RegistrationResponse, RegistrationRequest>("/private/user/register", body, cancellationToken, new TalvatroServerRequestConfig
            {
                AddToken = false
            }).ConfigureAwait(false);

            // The pretoken replaces SessionManager.SessionToken before CodeSent is returned,
            // whatever the value of CodeSent.
            SessionManager.SessionToken = response.Pretoken;

            return response.CodeSent;
        }

        public Task<User> ConfirmActivationCodeAsync(string code, CancellationToken cancellationToken)
        {
            // The code is posted as a bare string body, not wrapped in a request object.
            return TalvatroServer.PostAsync<User, string>("/private/confirm/code", code, cancellationToken);
        }

        public Task ResendRegistrationSmsAsync(CancellationToken cancellationToken)
        {
            // Posts a null body; the reply is typed as object and is discarded by callers awaiting
            // a plain Task.
            return TalvatroServer.PostAsync<object, object>("/private/confirm/request", null, cancellationToken);
        }

        public Task ChangePassAsync(string password, CancellationToken cancellationToken)
        {
            return TalvatroServer.PostAsync<object, ChangePasswordRequest>("/changePassword", new ChangePasswordRequest
            {
                NewPassword = password
            }, cancellationToken);
        }

        public Task<User> ConfirmPasswordAsync(string password, CancellationToken cancellationToken)
        {
            // The password is posted as a bare string, the same way as the activation code.
            return TalvatroServer.PostAsync<User, string>("/private/confirm/password", password, cancellationToken);
        }

        public Task<Customer> CreateProfileAsync(User user, CancellationToken cancellationToken)
        {
            CustomerRegistrationRequest customerRequest = new CustomerRegistrationRequest
            {
                User = user
            };

            return TalvatroServer.PostAsync<Customer, CustomerRegistrationRequest>("/private/customer/register", customerRequest, cancellationToken);
        }

        public Task<Unit[]> SendDiscoveredUnits(Unit[] units, CancellationToken cancellationToken)
        {
            return
                TalvatroServer.PostAsync<Unit[], Unit[]>("/private/unit/check", units.Take(20).ToArray(), cancellationToken);
        }
    }
}
