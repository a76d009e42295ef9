/*
 * Dashboard button that updates a unit's firmware over DFU. The abstract base runs the update
 * inside a busy load and asks the user to confirm a forced update when the unit key reports no
 * pending update. When the server rejects the firmware version, it retries once as a forced
 * update. The detached-unit subclass does the job through an external DFU service. That service
 * checks the module and offers to install it when it is missing or the wrong version; otherwise it
 * starts the module with the session token, Bluetooth address and host.
 */
using GalsaNix.TalvatroUnitProtocol.Services.CommandExecution;
using GalsaNix.Services;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using GalsaNix.Services.Server;
using GalsaNix.Services.ServerLogs;
using System;
using System.Threading;
using System.Threading.Tasks;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Strings;
using InstallApp.CoreNew.ViewModels.JobAddresses;

namespace InstallApp.CoreNew.ViewModels.DahboardCommands
{
    using Dashboard = InstallApp.CoreNew.Strings.Dashboard;

    public abstract class DFUUpdateDashboardCommand : UnitOperationDashboardCommand
    {
        protected readonly IFirmwareUpdateService FirmwareUpdateService;

        protected DFUUpdateDashboardCommand(ILogService logService, IDialogManager dialogManager,
           ITalvatroCommandExecutor talvatroCommandExecutor, IFirmwareUpdateService firmwareUpdateService)
            : base(logService, dialogManager, talvatroCommandExecutor)
        {
            FirmwareUpdateService = firmwareUpdateService;
        }

        public Func<CancellationToken, Task> ReloadKeyTaskFactory { get; set; }

        public Func<CancellationToken, Task> RescanForUnitTaskFactory { get; set; }

        public override string Image => "dashboard_updatedfu";

        public override string Label => Dashboard.UpdateDFU;

        protected override bool IsEnabledInternal => !IsBusy && (UnitKey == null || UnitKey.Protocol == ProtocolType.Akep);
        
        protected override async void DoCommand()
        {
            await LoadAsync(async cancellationToken =>
            {
                try
                {
                    // Counts as up to date only when a key is loaded and reports no firmware
                    // update. With no key, the first attempt is a normal update.
                    bool isUpToDate = UnitKey != null && !UnitKey.FirmwareUpdateAvailable;

                    // At most two attempts. Example: the key says an update is available and the
                    // first try throws UnsupportedFirmwareVersion. isUpToDate becomes true, the
                    // user is asked to force the update, and the second try runs with true.
                    for (int i = 0; i < 2; ++i)
                    {
                        // If the user declines the force-update question, the command ends without
                        // running the job.
                        if (isUpToDate && !await DialogManager.ShowYesNoQuestionAsync(DFUUpdateResources.Title, DFUUpdateResources.ForceUpdateText,
                            DFUUpdateResources.Update))
                            return;

                        try
                        {
                            await DoTheJobAsync(cancellationToken, isUpToDate);
                            break;
                        }
                        catch (ServerException ex)
                        {
                            // Only this server error leads to a retry, and every other exception
                            // goes to the outer handler. If the second attempt hits it too, the
                            // loop simply ends.
                            if (ex.ExceptionType == ServerExceptionType.UnsupportedFirmwareVersion)
                            {
                                isUpToDate = true;
                            }
                            else throw;
                        }
                    }
                }


                catch (Exception ex)
                {
                    // The failure is recorded in the server fail log with the unit's Bluetooth
                    // address before it is rethrown.
                    Get<ITalvatroServerLogService>().AddFailLog(32, UnitKey.StringBluetoothAddress, ex.Message);
                    throw ex;
                }
            });
        }

        /// <summary>
        /// Performs the actual update. isUpToDate tells the implementation whether this is a forced
        /// update.
        /// </summary>
        protected abstract Task DoTheJobAsync(CancellationToken cancellationToken, bool isUpToDate);
    }

    public class DFUUpdateDetachedUnitDashboardCommand : DFUUpdateDashboardCommand
    {
        private IExternalDFUService _externalDFUService;
        private GalsaNix.Services.Session.ISessionManager _sessionManager;
        private IHostProvider _hostProvider;
        public DFUUpdateDetachedUnitDashboardCommand(ILogService logService, IDialogManager dialogManager,
            ITalvatroCommandExecutor talvatroCommandExecutor, IFirmwareUpdateService firmwareUpdateService, IExternalDFUService externalDFUService, GalsaNix.Services.Session.ISessionManager sessionManager,
            IHostProvider hostProvider)
            : base(logService, dialogManager, talvatroCommandExecutor, firmwareUpdateService)
        {
            _externalDFUService = externalDFUService;
            _sessionManager = sessionManager;
            _hostProvider = hostProvider;
        }

        public Func<string> BluetoothAddressProvider { get; set; }

        /// <summary>
        /// Forced-update flag, kept from DoTheJobAsync until the asynchronous module check result
        /// arrives.
        /// </summary>
        bool isUpToDate;

        /// <summary>
        /// Subscribes before calling CheckModule, so a result raised during the call is still
        /// handled.
        /// </summary>
        public void StartModuleCheck()
        {
            _externalDFUService.ModuleCheckResult += _externalDFUService_ModuleCheckResultAsync;
            _externalDFUService.CheckModule();
        }

        private async void _externalDFUService_ModuleCheckResultAsync(object sender, CheckResult checkResult)
        {
            // The handler unsubscribes itself first, so each check handles a single result and
            // repeated checks do not stack handlers.
            _externalDFUService.ModuleCheckResult -= _externalDFUService_ModuleCheckResultAsync;
            // A missing package and a wrong version both prompt to install the module. Any other
            // result starts the update.
            if (CheckResult.MISSING_PACKAGE.Equals(checkResult))
            {
                if(await DialogManager.ShowYesNoQuestionAsync(Dashboard.DFUModulePromptTitle, Dashboard.DFUModulePrompt))
                    _externalDFUService.InstallModule();
            }
            else if (CheckResult.WRONG_VERSION.Equals(checkResult))
            {
                if (await DialogManager.ShowYesNoQuestionAsync(Dashboard.DFUModulePromptTitle, Dashboard.DFUModuleVersionPrompt))
                    _externalDFUService.InstallModule();
            }
            else
            {
                // The host is formed as HostUrl + ":" + Port; for example, Port 8080 appends
                // ":8080". The stored isUpToDate flag is passed as the force option.
                _externalDFUService.StartModuleAsync(_sessionManager.SessionToken, BluetoothAddressProvider(), null, _hostProvider.HostUrl + ":" + _hostProvider.Port, isUpToDate);
                // With no unit address in the key, the app goes to the after-DFU check screen,
                // passing a null job address and the Bluetooth address.
                if (UnitKey?.Address == null)
                {
                    NavigateTo<AfterDFUCheckViewModel>(Tuple.Create<Services.InstallJobAddress, string>(null, BluetoothAddressProvider()));
                }
            }
        }

        /// <summary>
        /// Stores the flag and starts the module check. The update itself continues in the result
        /// handler after this method returns.
        /// </summary>
        protected override async Task DoTheJobAsync(CancellationToken cancellationToken, bool isUpToDate)
        {
            this.isUpToDate = isUpToDate;
            StartModuleCheck();
        }
    }
}
