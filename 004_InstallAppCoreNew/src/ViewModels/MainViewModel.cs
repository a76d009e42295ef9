/*
 * Start-up router. On start it either logs the existing session in again or sends the user to
 * Login. Afterwards, the login service's LoggedIn and LoggedOut events move the user to Dashboard
 * or Login.
 */
using System;
using GalsaNix.Services.DeviceInfo;
using GalsaNix.Services.Login;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Server;
using GalsaNix.Services.Session;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.ToolBundles;
using InstallApp.CoreNew.ViewModels.Dashboard;
using InstallApp.CoreNew.ViewModels.Login;
using GalsaNix.Services.DoorProperties;
using System.Threading;

namespace InstallApp.CoreNew.ViewModels
{
    public class MainViewModel : BaseViewModel
    {
        private readonly IDeviceInfoProvider _deviceInfoProvider;
        private readonly ILoginService _loginService;
        private readonly ISessionManager _sessionManager;
        
        public MainViewModel(ILogService logService,  
            IDialogManager dialogManager, 
            ILoginService loginService, 
            ISessionManager sessionManager, 
            IDeviceInfoProvider deviceInfoProvider,
            IToolBundlesService bundlesService,
            IDoorPropertiesService doorPropertiesService) : base(logService, dialogManager)
        {
            _loginService = loginService;
            _sessionManager = sessionManager;
            _deviceInfoProvider = deviceInfoProvider;
            
            // Subscribing in the constructor means every later login or logout navigates, not only
            // the one triggered at start-up.
            _loginService.LoggedIn += LoginService_LoggedIn;
            _loginService.LoggedOut += LoginService_LoggedOut;
        }

        private void LoginService_LoggedOut(object sender, LogoutEventArgs e)
        {
            NavigateTo<LoginViewModel>();
        }

        private void LoginService_LoggedIn(object sender, EventArgs e)
        {
            NavigateTo<DashboardViewModel>();
        }

        protected override async void OnStarting()
        {
            base.OnStarting();

            // With a live session, the relogin runs inside LoadAsync with showDialog false, so the
            // busy flag is set while it runs; without a live session, Login opens directly.
            if (_sessionManager.IsSessionAlive)
                await LoadAsync(async (cancellationToken) =>
                {
                    // Errors are caught inside the lambda, so LoadAsync's own exception handling
                    // never sees relogin failures.
                    try
                    {
                        // If this throws while the session is still alive, the catch opens Login
                        // unless the error is a ServerException of type ForceLogout. For example,
                        // a non-server exception casts to null, which differs from ForceLogout, so
                        // Login opens.
                        await _loginService.ReloginAsync(_deviceInfoProvider.BluetoothAddress, CancellationToken.None);
                    }
                    catch (System.Exception ex)
                    {
                        // A session the server refused or forced out logs out, and LoggedOut opens Login.
                        if (_sessionManager.IsSessionAlive && (ex as ServerException)?.ExceptionType != ServerExceptionType.ForceLogout)
                            NavigateTo<LoginViewModel>();
                    }
                }, showDialog: false);
            else
                NavigateTo<LoginViewModel>();
        }
    }
}
