/*
 * Backs the login screen. It restores the last login name and customer id from phone storage and
 * saves privacy-policy consent whenever it changes. The credential login is enabled only when all
 * fields are filled, consent is given and nothing is running. External login first makes sure the
 * device permissions are granted and then opens the auth-method chooser. Results of external
 * sign-in come back through the login service event subscribed in the constructor.
 */
using System;
using System.Resources;
using System.Text.RegularExpressions;
using GalsaNix.Services;
using GalsaNix.Services.DeviceInfo;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Login;
using GalsaNix.Services.Server;
using GalsaNix.Services.Session;
using GalsaNix.Services.Storage;
using InstallApp.CoreNew.Services;

namespace InstallApp.CoreNew.ViewModels.Login
{
    public partial class LoginViewModel : BaseFullScreenViewModel
    {
        private readonly IAppInfoService _appInfoService;
        private readonly IDeviceInfoProvider _deviceInfoProvider;
        private readonly IHostProvider _hostProvider;
        private readonly IPermissionManager _permissionManager;
        private readonly ISessionManager _sessionManager;
        private readonly ILoginService _loginService;
        private readonly IPhoneStorageService _phoneStorageService;
        /// <summary>
        /// Storage keys for values kept between launches; the privacy flag is stored as an int, 1
        /// for accepted and 0 otherwise.
        /// </summary>
        private readonly string _lastCustomerIdKey = "LastCustomerIdKey";
        private readonly string _lastLoginNameKey = "LastLoginNameKey";
        private readonly string _privacyCheckedKey = "PrivacyCheckedKey";
        private string _customerId;
        private CoreCommand _loginCommand;
        private string _loginName;
        private string _password;
        private CoreCommand _externalloginCommand;

        public LoginViewModel(ILogService logService, IDialogManager dialogManager, ILoginService loginService,
            IDeviceInfoProvider deviceInfoProvider, IPhoneStorageService phoneStorageService,
            IAppInfoService appInfoService, IHostProvider hostProvider, IPermissionManager permissionManager,
            ISessionManager sessionManager)
            : base(logService, dialogManager)
        {
            _phoneStorageService = phoneStorageService;
            _deviceInfoProvider = deviceInfoProvider;
            _loginService = loginService;
            _appInfoService = appInfoService;
            _hostProvider = hostProvider;
            _permissionManager = permissionManager;
            _sessionManager = sessionManager;

            // These setters already raise LoginCommand changes, so the getter creates the command
            // here; PrivacyPolicy is still false at this point, so CanLogin is false during the
            // restore.
            LoginName = _phoneStorageService.ReadSetting<string>(_lastLoginNameKey);
            CustomerId = _phoneStorageService.ReadSetting<string>(_lastCustomerIdKey);
            var privacyChecked = _phoneStorageService.ReadSetting<int>(_privacyCheckedKey);
            // Consent comes back only together with a remembered login name. Without a name a
            // stored 1 is ignored and the box starts unchecked, and the stored value is left as it
            // is because the setter is not called.
            if (!string.IsNullOrEmpty(LoginName) && privacyChecked == 1)
            {
                // Goes through the setter, which saves 1 again and refreshes both commands.
                PrivacyPolicy = true;
            }
            // This subscription is made in the constructor and removed once a login from this screen
            // has succeeded (LoginViewModel.Actions.cs).
            _loginService.ExternalAuthResultEvent += _loginService_ExternalAuthResultEvent;
        }

        public string Version
        {
            get { return _appInfoService.AppVersion; }
        }

        public string Env
        {
            get { return _hostProvider.EnvironmentType.ToString(); }
        }

        public string LoginName
        {
            get { return _loginName; }
            set
            {
                _loginName = value;
                RaisePropertyChanged(() => LoginName);
                // Each credential setter raises CanExecuteChanged so the login button follows
                // CanLogin as the user types.
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                RaisePropertyChanged(() => Password);
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        public string CustomerId
        {
            get { return _customerId; }
            set
            {
                if (value != null)
                {
                    // Removes every non-digit, so "AB-12 3" becomes "123", while null is stored as
                    // null.
                    var rgx = new Regex("[^\\d]");
                    value = rgx.Replace(value, "");
                }
                _customerId = value;
                RaisePropertyChanged(() => CustomerId);
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        public bool PrivacyPolicy
        {
            get { return _privacyPolicy; }
            set
            {
                _privacyPolicy = value;
                // Each change is written to storage straight away, not only when the user logs in.
                _phoneStorageService.SaveSetting(_privacyCheckedKey, value ? 1 : 0);
                RaisePropertyChanged(() => PrivacyPolicy);
                LoginCommand.RaiseCanExecuteChanged();
                // Consent gates both ways of logging in, so both commands are refreshed.
                ExternalLoginCommand.RaiseCanExecuteChanged();
            }
        }

        public CoreCommand LoginCommand
        {
            get
            {
                return _loginCommand ?? (_loginCommand = new CoreCommand(Login, CanLogin));
            }
        }

        public CoreCommand ExternalLoginCommand
        {
            get
            {
                return _externalloginCommand ?? (_externalloginCommand = new CoreCommand(ExternalLoginAsync, CanExternalLogin));
            }
        }

        private async void ExternalLoginAsync()
        {
            // Permissions are requested only when the check fails, and a refused request returns
            // without navigating.
            if (!_permissionManager.CheckPermissions())
            {
                var result = await _permissionManager.CheckAndRequestPermissionsAsync();
                if (!result)
                {
                    return;
                }
            }
            // Any exception from navigation is caught and dropped, so this async void method does
            // not raise it on the caller's context.
            try
            {
                NavigateTo<ChooseAuthMethodViewModel>();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Holds the consent value behind PrivacyPolicy; the PrivacyPolicy setter adds the saving
        /// and the notifications.
        /// </summary>
        public bool _privacyPolicy { get; private set; }

        private bool CanLogin()
        {
            // All three fields must be non-empty, with consent given and the screen not busy;
            // typing only "abc" as customer id strips it to empty and keeps the button disabled.
            return !string.IsNullOrEmpty(Password)
                   && !string.IsNullOrEmpty(LoginName)
                   && !string.IsNullOrEmpty(CustomerId)
                   && PrivacyPolicy
                   && !IsBusy;
        }

        private bool CanExternalLogin()
        {
            // External login needs only consent and an idle screen, not the credential fields.
            return PrivacyPolicy && !IsBusy;
        }

        /// <summary>
        /// Set once per instance from the login strings.
        /// </summary>
        protected override ResourceManager ResourceManager { get; } = Strings.Login.ResourceManager;
    }
}
