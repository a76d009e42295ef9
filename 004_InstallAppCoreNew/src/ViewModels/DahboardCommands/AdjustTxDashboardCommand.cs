/*
 * Dashboard button that opens the TX adjustment screen. When it runs, it reads the job address id,
 * the unit's Bluetooth address and the Bluetooth mode from three optional providers and passes
 * them as one tuple.
 */
using GalsaNix.TalvatroUnitProtocol.Services.CommandExecution;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using System;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Strings;
using InstallApp.CoreNew.ViewModels.AdjustTx;

namespace InstallApp.CoreNew.ViewModels.DahboardCommands
{
    using Dashboard = InstallApp.CoreNew.Strings.Dashboard;

    public class AdjustTxDashboardCommand : UnitOperationDashboardCommand
    { 
        public AdjustTxDashboardCommand(ILogService logService, IDialogManager dialogManager,
            ITalvatroCommandExecutor talvatroCommandExecutor)
            : base(logService, dialogManager, talvatroCommandExecutor)
        {
        }
        public Func<InstallJobAddress> InstallJobAddressProvider { get; set; }

        public Func<Unit> UnitProvider { get; set; }

        public Func<BtMode?> BtModeProvider { get; set; }

        public override string Image => "dashboard_adjusttx";

        public override string Label => Dashboard.AdjustTX;


        /// <summary>
        /// Enabled when not busy and either no unit key is loaded or the key's protocol is Akep.
        /// </summary>
        protected override bool IsEnabledInternal => !IsBusy && (UnitKey == null || UnitKey.Protocol == ProtocolType.Akep);

        protected override void DoCommand()
        {
            // The null-conditional calls let any provider be unset or return null, and that tuple
            // slot then holds null. For example, with no job address the parameter is (null,
            // address, mode).
            NavigateTo<AdjustTxViewModel>(Tuple.Create(InstallJobAddressProvider?.Invoke()?.Id, UnitProvider?.Invoke()?.BluetoothAddress, BtModeProvider?.Invoke()));
        }
    }
}
