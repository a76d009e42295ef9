/*
 * Lets the user enter a customer number, fetch the external sign-in providers for it, and pick one
 * to open the external sign-in screen. Setting CustomerId strips non-digits and re-checks whether
 * the fetch command may run. Assigning AuthMethods after a fetch also stores the customer number
 * in phone storage, so the next visit restores it and fetches again without user action. Choosing
 * a provider navigates to ExternalAuthViewModel. The constructor subscribes to the login service's
 * external-auth result event, and the handler unsubscribes and leaves this screen.
 */
using System;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using GalsaNix.Services.Login;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using GalsaNix.Services.Server;
using GalsaNix.Services.Storage;
using InstallApp.CoreNew.Services;

namespace InstallApp.CoreNew.ViewModels.Login
{
    public class ChooseAuthMethodViewModel : BaseFullScreenViewModel
    {
        private readonly IPhoneStorageService _phoneStorageService;
        private readonly ILoginService _loginService;

        private string _customerId;
        /// <summary>
        /// This is the name of the phone setting that holds the last customer number, not a
        /// customer number itself.
        /// </summary>
        private readonly string _lastCustomerId = "LastCustomerIdKey";
        private CoreCommand _getAuthMethodsCommand;
        private ObservableCollection<AuthProvider> _getAuthMethods;
        private CoreCommand<AuthProvider> _selectAuthMethodCommand;

        protected override System.Resources.ResourceManager ResourceManager { get; } =
            Strings.Login.ResourceManager;

        public ChooseAuthMethodViewModel(ILogService logService,IDialogManager dialogManager,IPhoneStorageService phoneStorageService,
            ILoginService loginService) : base(logService, dialogManager)
        {
            _phoneStorageService = phoneStorageService;
            _loginService = loginService;

            // The handler removes this subscription on the first result it receives, so only one
            // result per instance causes navigation.
            _loginService.ExternalAuthResultEvent += ChooseAuthMethodViewModel_externalAuthResultEventHandler;
        }

        private void ChooseAuthMethodViewModel_externalAuthResultEventHandler(object sender, ExternalAuthResult e)
        {
            _loginService.ExternalAuthResultEvent -= ChooseAuthMethodViewModel_externalAuthResultEventHandler;

            NavigateFrom(this);
        }

        public string CustomerId
        {
            get { return _customerId; }
            set
            {
                // Every non-digit character is removed, so " 12-34 " becomes "1234". A null value
                // stays null, which makes CanGetAuthMethods false.
                if (value != null)
                    value = new Regex("[^\\d]").Replace(value, "");

                _customerId = value;
                RaisePropertyChanged(nameof(CustomerId));
                // The command's enabled state depends on CustomerId, so it must be re-queried
                // after every change.
                GetAuthMethodsCommand.RaiseCanExecuteChanged();
            }
        }

        public CoreCommand GetAuthMethodsCommand
            =>
                _getAuthMethodsCommand ??
                (_getAuthMethodsCommand = new CoreCommand(GetAuthMethodsAsync, CanGetAuthMethods));

        public CoreCommand<AuthProvider> SelectAuthMethodCommand
            =>
                _selectAuthMethodCommand ??
                (_selectAuthMethodCommand = new CoreCommand<AuthProvider>(AuthMethodSelected));

        private void AuthMethodSelected(AuthProvider obj)
        {
            // ExternalAuthViewModel expects a Tuple<AuthProvider> and unwraps Item1, so the
            // provider is wrapped to match.
            var parameter = Tuple.Create(obj);
            NavigateTo<ExternalAuthViewModel>(parameter);
        }


        public ObservableCollection<AuthProvider> AuthMethods
        {
            get { return _getAuthMethods; }
            private set
            {
                _getAuthMethods = value;
                RaisePropertyChanged(nameof(AuthMethods));
                // The number is saved only when a list is assigned, which happens after the
                // provider request returns. The value written is _customerId at that moment.
                _phoneStorageService.SaveSetting(_lastCustomerId, _customerId);
            }
        }

        public bool CanGetAuthMethodsProperty => CanGetAuthMethods();

        /// <summary>
        /// This is false while the number is empty or a load is running, so a fetch can't be
        /// started twice at once.
        /// </summary>
        public bool CanGetAuthMethods()
            => !string.IsNullOrEmpty(CustomerId) && !IsBusy;


        protected override void OnNavigatedToAsync(object parameter)
        {
            base.OnNavigatedToAsync(parameter);

            RaisePropertyChanged(nameof(OnNavigatedToAsync));
            GetAuthMethodsCommand.RaiseCanExecuteChanged();
            // A stored number goes back through the CustomerId setter, where it is filtered again,
            // and the fetch starts immediately.
            var lastCustomerId = _phoneStorageService.ReadSetting<string>(_lastCustomerId);
            if (lastCustomerId != null)
            {
                CustomerId = lastCustomerId;
                GetAuthMethodsAsync();
            }
        }

        /// <summary>
        /// This is fire-and-forget. LoadAsync supplies the cancellation token, and the results are
        /// copied into a new collection that is assigned once, so the view sees a single
        /// AuthMethods change.
        /// </summary>
        private async void GetAuthMethodsAsync()
        {
            await LoadAsync(async (cancellationToken) =>
            {
                var authProviders = new ObservableCollection<AuthProvider>();

                var authLocationResponse =
                    await _loginService.GetAuthProvidersAsync(CustomerId, cancellationToken);
                foreach (var resultItem in authLocationResponse)
                {
                    authProviders.Add(resultItem);
                }
                AuthMethods = authProviders;
            });
        }

    }
}
