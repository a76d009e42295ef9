using GalsaNix.Services.Login;

namespace InstallApp.CoreNew.ViewModels.Login
{
    /// <summary>
    /// The two ways a login finishes: with a password, or with the result of the external sign-in.
    /// MainViewModel follows the LoggedIn event to the dashboard. Once a login from this screen has
    /// succeeded it stops handling sign-in results: the next login screen handles the next one.
    /// </summary>
    public partial class LoginViewModel
    {
        /// <summary>
        /// The login name and customer id are remembered only after a successful login.
        /// </summary>
        private async void Login()
        {
            await LoadAsync(async cancellationToken =>
            {
                await _loginService.LoginAsync(LoginName, Password, CustomerId, _deviceInfoProvider.BluetoothAddress, cancellationToken);
                _phoneStorageService.SaveSetting(_lastLoginNameKey, LoginName);
                _phoneStorageService.SaveSetting(_lastCustomerIdKey, CustomerId);
                _loginService.ExternalAuthResultEvent -= _loginService_ExternalAuthResultEvent;
            });
        }

        /// <summary>
        /// A result with an error shows it; otherwise the token of the sign-in finishes the login.
        /// </summary>
        private async void _loginService_ExternalAuthResultEvent(object sender, ExternalAuthResult e)
        {
            if (!string.IsNullOrEmpty(e.Error))
            {
                ShowMessage(string.IsNullOrEmpty(e.ErrorDescription) ? e.Error : e.ErrorDescription);
                return;
            }

            await LoadAsync(async cancellationToken =>
            {
                await _loginService.LoginAsync(e.Token, null, _deviceInfoProvider.BluetoothAddress, cancellationToken);
                _loginService.ExternalAuthResultEvent -= _loginService_ExternalAuthResultEvent;
            });
        }
    }
}
