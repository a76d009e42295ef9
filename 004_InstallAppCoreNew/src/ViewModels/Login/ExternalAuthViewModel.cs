/*
 * Shows the external sign-in for one provider received through navigation, and exposes it with the
 * host URL for the web view. WebViewResult raises the login service's external-auth result event,
 * which ChooseAuthMethodViewModel handles by leaving its screen, and then closes this screen.
 */
using System;
using GalsaNix.Services.Login;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using GalsaNix.Services.Server;
using InstallApp.CoreNew.Services;
using MvvmCross.Platform;

namespace InstallApp.CoreNew.ViewModels.Login
{
    public class ExternalAuthViewModel : BaseFullScreenViewModel
    {
        private ILoginService _loginService;
        private readonly IHostProvider _hostProvider;

        public ExternalAuthViewModel (ILogService logService, IDialogManager dialogManager, ILoginService loginService, IHostProvider hostProvider) : base(logService, dialogManager)
        {
            _loginService = loginService;
            _hostProvider = hostProvider;
        }

        protected override Type ParameterType => typeof(Tuple<AuthProvider>);
        public AuthProvider AuthProvider { get; private set; }
        public string Host => _hostProvider.HostUrl;

        protected override void OnNavigatedToAsync(object parameter)
        {
            base.OnNavigatedToAsync(parameter);
            // Without a parameter AuthProvider stays null. Otherwise the parameter must be a
            // Tuple<AuthProvider>, or the cast throws.
            if (parameter == null)
                return;

            AuthProvider = ((Tuple<AuthProvider>) parameter).Item1;
        }

        public void WebViewResult(string token, string error, string error_description, string error_token)
        {
            _loginService.OnExternalAuthResultEvent(new ExternalAuthResult(token, error, error_description,
                error_token));

            NavigateFrom(this);
        }
    }
}
