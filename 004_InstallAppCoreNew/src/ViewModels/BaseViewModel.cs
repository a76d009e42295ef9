/*
 * Shared base for the app's view models. It resolves services from the MvvmCross container, looks
 * up localized strings, tracks a busy flag and runs loads through LoadAsync. Each LoadAsync call
 * cancels the previous load's token source and creates a fresh one, so only the newest load keeps
 * a live token; CancelLoading, OnHidden and a quick second back press while busy cancel through
 * the same path. NavigateTo serializes a parameter to JSON, and Init deserializes it into the
 * subclass's ParameterType before handing it to OnNavigatedToAsync. Failures inside a load become
 * dialog messages chosen by exception type, and can optionally be rethrown.
 */
using System;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix;
using GalsaNix.TalvatroUnitProtocol.ProtocolExceptions;
using GalsaNix.Services.Logs;
using GalsaNix.Services.NetworkConnectivity;
using GalsaNix.Services.Server;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Strings;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using Newtonsoft.Json;

namespace InstallApp.CoreNew.ViewModels
{
    public abstract class BaseBaseViewModel : MvxViewModel
    {
        /// <summary>
        /// Resolves T from the MvvmCross IoC container on every call; nothing is cached here.
        /// </summary>
        protected T Get<T>() where T : class => Mvx.Resolve<T>();
    }

    public abstract class BaseViewModel : BaseBaseViewModel
    {
        private const string Tag = nameof(BaseViewModel);
        protected readonly IDialogManager DialogManager;
        protected readonly ILogService LogService;
        private CancellationTokenSource _cancellationTokenSource;

        private const long DOUBLE_BACK_DELAY = 2000; // 2sec
        /// <summary>
        /// Millisecond timestamp of the last back press that showed the press-again message. It
        /// starts at zero, so the first press while busy always shows the message.
        /// </summary>
        private long previousBackPressTime;

        protected BaseViewModel(ILogService logService,  IDialogManager dialogManager)
        {
            LogService = logService;
            DialogManager = dialogManager;
        }

        /// <summary>
        /// Null by default, in which case the indexer reads only the Shared resources.
        /// </summary>
        protected virtual ResourceManager ResourceManager { get; }

        /// <summary>
        /// Looks the key up in this view model's resources first. It falls back to Shared when
        /// there is no ResourceManager or GetString returns null for a missing key.
        /// </summary>
        public virtual string this[string index] => ResourceManager?.GetString(index) ?? Shared.ResourceManager.GetString(index);

        /// <summary>
        /// Creates the token source lazily on first use. After RefreshCancellationTokenSource, this
        /// returns the replacement's token, not the cancelled one.
        /// </summary>
        protected CancellationToken CancellationToken => (_cancellationTokenSource ?? (_cancellationTokenSource = new CancellationTokenSource())).Token;

        public event EventHandler IsBusyChanged;

        protected void SetIsBusy() => IsBusy = true;

        protected void UnsetIsBusy() => IsBusy = false;

        private bool _isBusy;

        public virtual bool IsBusy
        {
            get { return _isBusy; }
            // Raises PropertyChanged and IsBusyChanged on every assignment, even when the value
            // does not change.
            protected set
            {
                _isBusy = value;
                RaisePropertyChanged(nameof(IsBusy));
                OnIsBusyChanged();
            }
        }

        /// <summary>
        /// The type Init deserializes the navigation JSON into. Null makes Init pass null to
        /// OnNavigatedToAsync, so subclasses that take parameters must override it.
        /// </summary>
        protected virtual Type ParameterType => null;

        public virtual void OnShownAsync()
        {
        }

        public virtual void OnHidden()
        {
            CancelLoading();
        }

        public override void Start()
        {
            OnStarting();
        }

        protected virtual void OnStarting()
        {
        }

        public virtual bool OnBackPressed()
        {
            // Example: a press while busy at T=10,000 ms, long after the last one, shows the
            // message and stores 10,000. A second press at 11,500 ms is only 1,500 ms later,
            // inside the 2,000 ms window, so the load is cancelled.
            if (IsBusy)
            {
                // app is doing something now, so user have to click "back" button twice (2 times) to exit
                var currentTimestamp = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
                if (currentTimestamp - previousBackPressTime > DOUBLE_BACK_DELAY)
                {
                    previousBackPressTime = currentTimestamp;
                    DialogManager.ShowOkMessage(Shared.PressBackAgain);
                }
                else
                    CancelLoading();

                // Returns true for every press while busy, whether it showed the message or
                // cancelled the load, and false when idle.
                return true;
            }
            
            return false;
        }

        protected virtual void OnIsBusyChanged()
        {
            IsBusyChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void ShowMessage(string content)
        {
            DialogManager.ShowOkMessage(content);
        }
        
        protected void NavigateTo<T>(object parameter = null) where T : BaseViewModel
        {
            // Serializes the parameter with Json.NET into an anonymous object's Json property,
            // which is the string Init later deserializes. A null parameter sends no parameters at
            // all.
            ShowViewModel<T>(parameter == null ? null : new { Json = JsonConvert.SerializeObject(parameter) });
        }

        public void Init(string json)
        {
            // Empty JSON, or a view model with no ParameterType, still calls OnNavigatedToAsync,
            // passing null.
            if (string.IsNullOrEmpty(json) || ParameterType == null)
            {
                OnNavigatedToAsync(null);
                return;
            }
            try
            {
                var param = JsonConvert.DeserializeObject(json, ParameterType);
                OnNavigatedToAsync(param);
            }
            catch (Exception)
            {
                // A deserialization failure is swallowed and treated as no parameter. An exception
                // thrown synchronously by OnNavigatedToAsync itself also lands here, so it is
                // called again with null.
                OnNavigatedToAsync(null);
            }
        }

        /// <summary>
        /// Passes the object straight through, skipping JSON and ParameterType.
        /// </summary>
        public void InitWithParam(object parameter)
        {
            OnNavigatedToAsync(parameter);
        }

        protected virtual void OnNavigatedToAsync(object parameter)
        {
        }

        protected void NavigateFrom(BaseViewModel viewModel)
        {
            Close(viewModel);
        }

        protected void SendMessage(MvxMessage message)
        {
            Get<IMvxMessenger>().Publish(message);
        }

        private void RefreshCancellationTokenSource()
        {
            // Cancelling the old source signals any load still holding its token before a new
            // source replaces it.
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource = new CancellationTokenSource();
        }

        public virtual void CancelLoading()
        {
            RefreshCancellationTokenSource();
        }

        /// <summary>
        /// Loads the specified load task factory.
        /// </summary>
        /// <param name="loadTaskFactory">The load task factory.</param>
        /// <param name="preLoad">The pre load.</param>
        /// <param name="afterLoad">The after load.</param>
        /// <param name="beforeLoadFinished">The before load finished.</param>
        /// <param name="beforeLoadStarted">The before load started.</param>
        /// <param name="rethrowException">if set to <c>true</c> [rethrow exception].</param>
        /// <param name="showDialog">if set to <c>true</c> [show dialog].</param>
        /// <param name="useCache">whether the load may use cached data; LoadAsync holds no cache, the load task factory decides.</param>
        /// <param name="doNotNotifyLoading">if set to <c>true</c> the busy state is left alone.</param>
        /// <returns></returns>
        public async Task LoadAsync(Func<CancellationToken, Task> loadTaskFactory, Action preLoad = null, Action afterLoad = null, Action beforeLoadFinished = null, Action beforeLoadStarted = null, bool rethrowException = false, bool showDialog = true, string exceptionMessage = "", bool useCache = true, bool doNotNotifyLoading = false)
        {
            // Starting a load cancels the one before it, so two overlapping loads never both hold
            // a live token. The local copy keeps this load's token even if a later call swaps the
            // source.
            RefreshCancellationTokenSource();
            var cancellationToken = CancellationToken;

            // Setup runs as beforeLoadStarted, then the busy flag, then preLoad. The finally block
            // mirrors this with beforeLoadFinished, clearing busy, then afterLoad, and it runs on
            // success, on a handled failure and on a rethrow alike.
            beforeLoadStarted?.Invoke();
            if (!doNotNotifyLoading)
                SetIsBusy();
            preLoad?.Invoke();

            try
            {
                // Checks before and after the awaited work, so a cancel at either point surfaces
                // as OperationCanceledException, which is caught silently below.
                cancellationToken.ThrowIfCancellationRequested();
                await loadTaskFactory.Invoke(cancellationToken);
                cancellationToken.ThrowIfCancellationRequested();
            }
            catch (NoTalvatroUnitFoundException)
            {
                // Each specific catch shows its own message whatever showDialog and
                // exceptionMessage say, since those apply only to the final general catch. With
                // rethrowException set, the exception is rethrown after the message.
                ShowMessage(Errors.NoUnitScanned);
                if (rethrowException)
                    throw;
            }
            catch (BluetoothModuleIsOffException)
            {
                ShowMessage(Errors.BluetoothIsOff);
                if (rethrowException)
                    throw;
            }
            catch (ServerException e)
            {
                OnServerException(e);
                if (rethrowException)
                    throw;
            }
            catch (NoNetworkAvailableException)
            {
                OnNoNetworkAvailableException();
                if (rethrowException)
                    throw;
            }
            catch (System.Net.WebException ex)
            {
                // A WebException is reported the same way as a fatal server error.
                var serverEx = new FatalServerException();
                OnServerException(serverEx);

                if (rethrowException)
                    throw;
            }
            catch (OperationCanceledException)
            {
                if (rethrowException)
                    throw;
            }
            catch (NotImplementedException)
            {
                // show dialog that feature is not implemented
                ShowMessage("Sorry, this feature is not implemented yet");
                if (rethrowException)
                    throw;
            }
            catch (Exception ex)
            {
                // Reads the current source's token, not the local one; when that token is
                // cancelled, the error is neither logged nor shown.
                if (!CancellationToken.IsCancellationRequested)
                    OnInternalAppException(ex, showDialog, exceptionMessage);
                if (rethrowException)
                    throw;
            }
            finally
            {
                beforeLoadFinished?.Invoke();
                if (!doNotNotifyLoading)
                    UnsetIsBusy();
                afterLoad?.Invoke();
            }
        }

        private void OnNoNetworkAvailableException()
        {
            // Logs with no exception object, only the tag and the method name.
            LogService.LogException(Tag, null, nameof(OnNoNetworkAvailableException));
            ShowMessage(Errors.NoInternetConnection_ErrorDialog_Content);
        }

        private void OnInternalAppException(Exception e, bool showDialog, string exceptionMessage)
        {
            LogService.LogException(Tag, e, nameof(OnInternalAppException));
            if(!showDialog)
                return;

            // A caller-given message wins. Otherwise an offline-unavailable error gets a fixed
            // text, and any other error shows its own Message.
            if(string.IsNullOrEmpty(exceptionMessage))
            {
                switch (e)
                {
                    case UnavailableOfflineException _:
                        ShowMessage(Errors.OfflineImpossible_ErrorDialog_Content);
                        break;
                    default:
                        ShowMessage(e.Message);
                        break;
                }
            }
            else
            {
                ShowMessage(exceptionMessage);
            }
        }
        
        private void OnServerException(ServerException e)
        {
            switch (e)
            {
                // Fatal errors show a fixed text. Other errors show their Message, and an empty
                // Message shows nothing.
                case FatalServerException _:
                    ShowMessage(Errors.ServerFatal_ErrorDialog_Content);
                    break;
                default:
                    if (!string.IsNullOrEmpty(e.Message))
                        ShowMessage(e.Message);
                    break;
            }
        }
    }
}
