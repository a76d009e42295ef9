using GalsaNix.TalvatroUnitProtocol.Services.CommandExecution;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using System;
using System.Threading;
using System.Threading.Tasks;
using InstallApp.CoreNew.Services;

namespace InstallApp.CoreNew.ViewModels.DahboardCommands
{
    /// <summary>
    /// Firmware update of the unit mounted on a job address, done by the app itself; afterwards
    /// the key is reloaded and the unit scanned for again, as its version has changed.
    /// </summary>
    public class DFUUpdateAttachedUnitDashboardCommand : DFUUpdateDashboardCommand
    {
        public DFUUpdateAttachedUnitDashboardCommand(ILogService logService, IDialogManager dialogManager,
            ITalvatroCommandExecutor talvatroCommandExecutor, IFirmwareUpdateService firmwareUpdateService)
            : base(logService, dialogManager, talvatroCommandExecutor, firmwareUpdateService)
        {
        }

        public Func<string> BluetoothAddressProvider { get; set; }

        public Func<Unit> UnitProvider { get; set; }

        public Func<int> InstallJobIdProvider { get; set; }

        public Func<InstallJobAddress> InstallJobAddressProvider { get; set; }

        protected override async Task DoTheJobAsync(CancellationToken cancellationToken, bool isUpToDate)
        {
            await FirmwareUpdateService.UpdateUnitFirmwareAsync(UnitProvider(), InstallJobIdProvider(),
                InstallJobAddressProvider().Id, cancellationToken, isUpToDate);
            await ReloadKeyTaskFactory(cancellationToken);
            await RescanForUnitTaskFactory(cancellationToken);
        }
    }
}
