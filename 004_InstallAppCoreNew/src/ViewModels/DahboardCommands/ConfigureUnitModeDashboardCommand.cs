/*
 * Dashboard buttons that change a unit's Bluetooth mode through the online opening service. The
 * abstract base holds the whole flow, and each subclass only fixes the target mode, LE or DUAL.
 * When run, it configures the unit for the current job and address and shows a success message. It
 * then restarts Bluetooth while reloading the key, and rescans for the unit once both have
 * finished. Any failure is fail-logged with the unit address and rethrown.
 */
using GalsaNix.TalvatroUnitProtocol.Services.CommandExecution;
using GalsaNix.Services;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using GalsaNix.Services.OnlineOpening;
using GalsaNix.Services.ServerLogs;
using System;
using System.Threading;
using System.Threading.Tasks;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Strings;

namespace InstallApp.CoreNew.ViewModels.DahboardCommands
{
    using Dashboard = InstallApp.CoreNew.Strings.Dashboard;

    public abstract class ConfigureUnitModeDashboardCommand : UnitOperationDashboardCommand
    {
        private readonly IBluetoothManager _bluetoothManager;
        private readonly IOnlineOpeningService _onlineOpeningService;


        protected ConfigureUnitModeDashboardCommand(ILogService logService, IDialogManager dialogManager,
            IBluetoothManager bluetoothManager, IOnlineOpeningService onlineOpeningService,
            ITalvatroCommandExecutor talvatroCommandExecutor)
            : base(logService, dialogManager, talvatroCommandExecutor)
        {
            _bluetoothManager = bluetoothManager;
            _onlineOpeningService = onlineOpeningService;
        }

        public Func<Unit> UnitProvider { get; set; }

        public Func<int?> InstallJobIdProvider { get; set; }

        public Func<int?> InstallJobAddressIdProvider { get; set; }

        /// <summary>
        /// Refreshes the unit key after reconfiguration. It is invoked without a null check, so it
        /// must be set.
        /// </summary>
        public Func<CancellationToken, Task> ReloadKeyTaskFactory { get; set; }

        /// <summary>
        /// Runs only after both the Bluetooth restart and the key reload have completed.
        /// </summary>
        public Func<CancellationToken, Task> RescanForUnitTaskFactory { get; set; }

        /// <summary>
        /// Enabled when not busy and either no unit key is loaded or its protocol is Akep.
        /// </summary>
        protected override bool IsEnabledInternal => !IsBusy && (UnitKey == null || UnitKey.Protocol == ProtocolType.Akep);

        /// <summary>
        /// Target mode passed to the online configuration, fixed by each subclass.
        /// </summary>
        protected abstract BtMode BtMode { get; }

        protected override async void DoCommand()
        {
            await LoadAsync(async cancellationToken =>
            {
                await ConfigureTo(BtMode, cancellationToken);
            });
        }

        private async Task ConfigureTo(BtMode btMode, CancellationToken cancellationToken)
        {
            try
            {
                // Either id may be null, and both are passed through unchanged.
                var jobId = InstallJobIdProvider.Invoke();
                var jobAddressId = InstallJobAddressIdProvider.Invoke();

                await
                    _onlineOpeningService.ConfigureUnitOnlineAsync(UnitProvider.Invoke().BluetoothAddress, jobId, jobAddressId,
                        btMode, cancellationToken);
                // The success message is shown before the Bluetooth restart and rescan, so a later
                // failure in those steps still follows it.
                ShowMessage(Shared.SuccessfullConfigured);

                // The restart and the reload run concurrently. WhenAll waits for both and faults
                // if either one faults.
                await Task.WhenAll(_bluetoothManager.RestartBluetoothAsync(cancellationToken),
                    ReloadKeyTaskFactory(cancellationToken));

                await RescanForUnitTaskFactory(cancellationToken);
            }
            catch (Exception ex)
            {
                // UnitProvider is invoked again to get the address for the log. The exception is
                // then rethrown to the caller.
                Get<ITalvatroServerLogService>().AddFailLog(32, UnitProvider.Invoke().BluetoothAddress, ex.Message);
                throw ex;
            }
        }
    }

    /// <summary>
    /// Configures the unit for Bluetooth LE only.
    /// </summary>
    public class ConfigureLeOnlyDashboardCommand : ConfigureUnitModeDashboardCommand
    {
        public ConfigureLeOnlyDashboardCommand(ILogService logService, IDialogManager dialogManager,
            IBluetoothManager bluetoothManager, IOnlineOpeningService onlineOpeningService,
            ITalvatroCommandExecutor talvatroCommandExecutor)
            : base(logService, dialogManager, bluetoothManager, onlineOpeningService, talvatroCommandExecutor)
        {
        }

        protected override BtMode BtMode => BtMode.LE;

        public override string Image => "dashboard_makele";

        public override string Label => Dashboard.ConfigureLEOnly;
    }

    /// <summary>
    /// Configures the unit for dual Bluetooth mode.
    /// </summary>
    public class ConfigureDualDashboardCommand : ConfigureUnitModeDashboardCommand
    {
        public ConfigureDualDashboardCommand(ILogService logService, IDialogManager dialogManager,
            IBluetoothManager bluetoothManager, IOnlineOpeningService onlineOpeningService,
            ITalvatroCommandExecutor talvatroCommandExecutor)
            : base(logService, dialogManager, bluetoothManager, onlineOpeningService, talvatroCommandExecutor)
        {
        }

        protected override BtMode BtMode => BtMode.DUAL;

        public override string Image => "dashboard_makedual";

        public override string Label => Dashboard.ConfigureDualMode;
    }
}
