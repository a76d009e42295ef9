/*
 * Dashboard buttons that open the lock settings screen for a unit reached through the online-by-QR
 * flow. When the base flow calls DoOnlineCommandAsync, the command navigates to the lock settings
 * view model. It passes the QR value, the manufacturer data, the job address id, the Bluetooth
 * address and the settings presets. The no-QR variant changes only the rule for when the button is
 * enabled.
 */
using GalsaNix.Services.Logs;
using System;
using System.Threading;
using System.Threading.Tasks;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Strings;
using InstallApp.CoreNew.ViewModels.TestLock;
using GalsaNix.TalvatroUnitProtocol.Services.CommandExecution;
using GalsaNix.TalvatroUnitProtocol.Services.DiscoveryService;
using GalsaNix.Services;
using GalsaNix.Services.Context;
using GalsaNix.Services.OnlineOpening;
using GalsaNix.Services.ServerLogs;
using GalsaNix.Services.Models;

namespace InstallApp.CoreNew.ViewModels.DahboardCommands
{
    using Dashboard = InstallApp.CoreNew.Strings.Dashboard;

    public class LockSettingsDashboardCommand : OnlineByQrDashboardCommand
    {
        public LockSettingsDashboardCommand(ILogService logService, IDialogManager dialogManager,
            IPhoneHardwareService phoneHardwareService, IOnlineOpeningService onlineOpeningService,
            ITalvatroServerLogService talvatroServerLogService, ITalvatroUnitDiscoveryService talvatroUnitDiscoveryService,
            ITalvatroCommandExecutor talvatroCommandExecutor, IAppContext appContext)
            : base(logService, dialogManager, phoneHardwareService, onlineOpeningService, talvatroServerLogService,
                talvatroUnitDiscoveryService, talvatroCommandExecutor, appContext)
        {
        }

        public override string Image => "dashboard_locksettings";

        public override string Label => Dashboard.LockSettings;

        /// <summary>
        /// Optional. Only its Id is forwarded, and that is null when no address is set.
        /// </summary>
        public InstallJobAddress JobAddress { get; set; }

        /// <summary>
        /// Passed as-is to the lock settings screen, and may be null.
        /// </summary>
        public UnitSettingsPreset[] UnitSettingsPresets { get; set; }

        protected override Task DoOnlineCommandAsync(CancellationToken cancellationToken,
            byte[] manufacturerData = null)
        {
            // Navigation happens synchronously. manufacturerData stays null when the caller does
            // not supply it.
            NavigateTo<LockSettingsViewModel>(Tuple.Create(QR, manufacturerData, JobAddress?.Id, BluetoothAddress, UnitSettingsPresets));

            // Returns an already completed task, since no asynchronous work is done here.
            return Task.FromResult<object>(null);
        }
    }

    public class LockSettingsDashboardCommandNoQRCode : LockSettingsDashboardCommand
    {
        public LockSettingsDashboardCommandNoQRCode(ILogService logService, IDialogManager dialogManager,
                IPhoneHardwareService phoneHardwareService, IOnlineOpeningService onlineOpeningService,
                ITalvatroServerLogService talvatroServerLogService, ITalvatroUnitDiscoveryService talvatroUnitDiscoveryService,
                ITalvatroCommandExecutor talvatroCommandExecutor, IAppContext appContext)
            : base(logService, dialogManager, phoneHardwareService, onlineOpeningService, talvatroServerLogService,
                talvatroUnitDiscoveryService, talvatroCommandExecutor, appContext)
        {
        }

        /// <summary>
        /// Enabled only when not busy, a Bluetooth address is known and the key's software version
        /// is at least 4.65. Version compares components as numbers, so 4.64 and even 4.7 are
        /// disabled, while 4.65 and 4.70 are enabled.
        /// </summary>
        protected override bool IsEnabledInternal => !IsBusy && !String.IsNullOrEmpty(BluetoothAddress)
                                                     && UnitKey.SoftwareVersion.CompareTo(new Version("4.65")) >= 0;
    }
}
