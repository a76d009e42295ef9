/*
 * Dashboard commands that ask the server to act on a unit near the phone: open, lock and read
 * logs, plus open, lock and configure variants that also send a scanned QR code. When a command
 * runs, the shared base scans for the unit's Bluetooth address and takes the manufacturer data
 * from the matching scan result, if there is one. It then hands that data to the subclass's
 * DoOnlineCommandAsync, which calls the matching online-opening service method. The QR variants
 * differ only in also needing a non-empty QR before they enable. Callers set BluetoothAddress, and
 * QR where needed, before running; failures are logged to the server log and then rethrown.
 */
using GalsaNix.TalvatroUnitProtocol.Services.CommandExecution;
using GalsaNix.TalvatroUnitProtocol.Services;
using GalsaNix.TalvatroUnitProtocol.Services.DiscoveryService;
using GalsaNix.Services;
using GalsaNix.Services.Context;
using GalsaNix.Services.Logs;
using GalsaNix.Services.OnlineOpening;
using GalsaNix.Services.ServerLogs;
using GalsaNix.Utils;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Strings;

namespace InstallApp.CoreNew.ViewModels.DahboardCommands
{
    /// <summary>
    /// Base for commands the server relays to a unit: the unit is looked up nearby first, and its
    /// advertised manufacturer data goes along with the command.
    /// </summary>
    public abstract class OnlineByQrDashboardCommand : UnitOperationDashboardCommand
    {
        protected readonly IPhoneHardwareService PhoneHardwareService;
        /// <summary>
        /// All six concrete commands below send their request through this service.
        /// </summary>
        protected readonly IOnlineOpeningService OnlineOpeningService;
        /// <summary>
        /// Receives a failure entry whenever the scan or the online call throws.
        /// </summary>
        protected readonly ITalvatroServerLogService TalvatroServerLogService;
        /// <summary>
        /// Used once per run to find the unit and its manufacturer data before the online call is
        /// made.
        /// </summary>
        protected readonly ITalvatroUnitDiscoveryService TalvatroUnitDiscoveryService;
        /// <summary>
        /// Supplies MobileConfig.ScanTime, which is passed as the scan time of the discovery call.
        /// </summary>
        protected readonly IAppContext AppContext;

        protected OnlineByQrDashboardCommand(ILogService logService, IDialogManager dialogManager,
            IPhoneHardwareService phoneHardwareService, IOnlineOpeningService onlineOpeningService,
            ITalvatroServerLogService talvatroServerLogService, ITalvatroUnitDiscoveryService talvatroUnitDiscoveryService,
            ITalvatroCommandExecutor talvatroCommandExecutor, IAppContext appContext)
            : base(logService, dialogManager, talvatroCommandExecutor)
        {
            PhoneHardwareService = phoneHardwareService;
            OnlineOpeningService = onlineOpeningService;
            TalvatroServerLogService = talvatroServerLogService;
            TalvatroUnitDiscoveryService = talvatroUnitDiscoveryService;
            AppContext = appContext;
        }

        /// <summary>
        /// Sent to the server only by the QR-requiring subclasses, whose enable check also demands
        /// it; the other commands ignore it.
        /// </summary>
        public string QR { get; set; }

        /// <summary>
        /// Kept as text: the server calls and the fail log take it as is, while the scan gets a
        /// long form converted at run time. A null or empty address keeps every command here
        /// disabled.
        /// </summary>
        public string BluetoothAddress { get; set; }

        /// <summary>
        /// The server reaches the unit through the phone, so only its address is needed.
        /// </summary>
        protected override bool IsEnabledInternal => !IsBusy && !string.IsNullOrEmpty(BluetoothAddress);

        /// <summary>
        /// Runs as async void, so nothing awaits it; LoadAsync hands the delegate its cancellation
        /// token and receives any exception the delegate rethrows.
        /// </summary>
        protected override async void DoCommand()
        {
            await LoadAsync(async cancellationToken =>
            {
                try
                {
                    // Converted once, so the scan request and the match on its results compare the
                    // same form of the address.
                    var bluetoothAddress = BluetoothAddress.ToLongBluetoothAddress();
                    // Asks for this one address only, over Bluetooth LE, for the configured scan
                    // time; the same token cancels both the scan and the later online call.
                    var nearbyUnits = await TalvatroUnitDiscoveryService.GetNearbyTalvatroUnitsAddressesWithPriorityAsync(
                        new[] { bluetoothAddress }, AppContext.MobileConfig.ScanTime, BluetoothProtocolType.LE, cancellationToken);
                    // If the unit was not seen during the scan, FirstOrDefault gives null and the
                    // ?. leaves manufacturerData null; the command is still sent, just without it.
                    // When several results share the address, the first one wins.
                    var manufacturerData = nearbyUnits.FirstOrDefault(unit => unit.BluetoothAddress == bluetoothAddress)?.ManufacturerData;

                    // Reached only after the scan completes, so the subclass always gets the
                    // result of this run's scan.
                    await DoOnlineCommandAsync(cancellationToken, manufacturerData);
                }
                catch (Exception ex)
                {
                    // Logs under the string address with the exception's message, covering
                    // failures from both the scan and the online call.
                    TalvatroServerLogService.AddFailLog(32, BluetoothAddress, ex.Message);
                    // Rethrown with its stack intact, so LoadAsync still sees the failure after it
                    // has been logged.
                    throw;
                }
            });
        }

        /// <summary>
        /// Each subclass maps this to a single online-opening service call; manufacturerData is
        /// null when the scan did not find the unit.
        /// </summary>
        protected abstract Task DoOnlineCommandAsync(CancellationToken cancellationToken, byte[] manufacturerData = null);
    }

    /// <summary>
    /// Base for the commands that also need the scanned QR code.
    /// </summary>
    public abstract class QrRequiredDashboardCommand : OnlineByQrDashboardCommand
    {
        protected QrRequiredDashboardCommand(ILogService logService, IDialogManager dialogManager,
            IPhoneHardwareService phoneHardwareService, IOnlineOpeningService onlineOpeningService,
            ITalvatroServerLogService talvatroServerLogService, ITalvatroUnitDiscoveryService talvatroUnitDiscoveryService,
            ITalvatroCommandExecutor talvatroCommandExecutor, IAppContext appContext)
            : base(logService, dialogManager, phoneHardwareService, onlineOpeningService, talvatroServerLogService,
                talvatroUnitDiscoveryService, talvatroCommandExecutor, appContext)
        {
        }

        /// <summary>
        /// Adds the QR check to the base rule, so all three conditions must hold: with the address
        /// set and the command idle, an empty QR still disables it.
        /// </summary>
        protected override bool IsEnabledInternal => base.IsEnabledInternal && !string.IsNullOrEmpty(QR);
    }

    /// <summary>
    /// Opens the unit through the server by its address alone; the QR is not sent.
    /// </summary>
    public class OpenOnlineDashboardCommand : OnlineByQrDashboardCommand
    {
        public OpenOnlineDashboardCommand(ILogService logService, IDialogManager dialogManager,
            IPhoneHardwareService phoneHardwareService, IOnlineOpeningService onlineOpeningService,
            ITalvatroServerLogService talvatroServerLogService, ITalvatroUnitDiscoveryService talvatroUnitDiscoveryService,
            ITalvatroCommandExecutor talvatroCommandExecutor, IAppContext appContext)
            : base(logService, dialogManager, phoneHardwareService, onlineOpeningService, talvatroServerLogService,
                talvatroUnitDiscoveryService, talvatroCommandExecutor, appContext)
        {
        }

        public override string Image => "dashboard_open";

        public override string Label => Strings.Dashboard.Open;

        protected override Task DoOnlineCommandAsync(CancellationToken cancellationToken, byte[] manufacturerData = null)
        {
            // Returns the service task directly, so any failure surfaces in the base's catch,
            // where it is awaited.
            return OnlineOpeningService.OpenUnitOnlineAsync(BluetoothAddress, cancellationToken, manufacturerData);
        }
    }

    /// <summary>
    /// Locks the unit through the server by address, without the QR.
    /// </summary>
    public class LockOnlineDashboardCommand : OnlineByQrDashboardCommand
    {
        public LockOnlineDashboardCommand(ILogService logService, IDialogManager dialogManager,
            IPhoneHardwareService phoneHardwareService, IOnlineOpeningService onlineOpeningService,
            ITalvatroServerLogService talvatroServerLogService, ITalvatroUnitDiscoveryService talvatroUnitDiscoveryService,
            ITalvatroCommandExecutor talvatroCommandExecutor, IAppContext appContext)
            : base(logService, dialogManager, phoneHardwareService, onlineOpeningService, talvatroServerLogService,
                talvatroUnitDiscoveryService, talvatroCommandExecutor, appContext)
        {
        }

        public override string Image => "dashboard_lock";

        public override string Label => Strings.Dashboard.Lock;

        protected override Task DoOnlineCommandAsync(CancellationToken cancellationToken, byte[] manufacturerData = null)
        {
            return OnlineOpeningService.LockUnitOnlineAsync(BluetoothAddress, cancellationToken, manufacturerData);
        }
    }

    /// <summary>
    /// Asks the server to read the unit's logs by address, without the QR.
    /// </summary>
    public class ReadLogsOnlineDashboardCommand : OnlineByQrDashboardCommand
    {
        public ReadLogsOnlineDashboardCommand(ILogService logService, IDialogManager dialogManager,
            IPhoneHardwareService phoneHardwareService, IOnlineOpeningService onlineOpeningService,
            ITalvatroServerLogService talvatroServerLogService, ITalvatroUnitDiscoveryService talvatroUnitDiscoveryService,
            ITalvatroCommandExecutor talvatroCommandExecutor, IAppContext appContext)
            : base(logService, dialogManager, phoneHardwareService, onlineOpeningService, talvatroServerLogService,
                talvatroUnitDiscoveryService, talvatroCommandExecutor, appContext)
        {
        }

        public override string Image => "dashboard_readlogs";

        public override string Label => Strings.Dashboard.ReadLogsOnline;

        protected override Task DoOnlineCommandAsync(CancellationToken cancellationToken, byte[] manufacturerData = null)
        {
            return OnlineOpeningService.ReadLogsFromUnitOnlineAsync(BluetoothAddress, cancellationToken, manufacturerData);
        }
    }

    /// <summary>
    /// Opening variant that sends the QR along with the address and stays disabled until a QR is
    /// set.
    /// </summary>
    public class OpenOnlineByQrDashboardCommand : QrRequiredDashboardCommand
    {
        public OpenOnlineByQrDashboardCommand(ILogService logService, IDialogManager dialogManager,
            IPhoneHardwareService phoneHardwareService, IOnlineOpeningService onlineOpeningService,
            ITalvatroServerLogService talvatroServerLogService, ITalvatroUnitDiscoveryService talvatroUnitDiscoveryService,
            ITalvatroCommandExecutor talvatroCommandExecutor, IAppContext appContext)
            : base(logService, dialogManager, phoneHardwareService, onlineOpeningService, talvatroServerLogService,
                talvatroUnitDiscoveryService, talvatroCommandExecutor, appContext)
        {
        }

        public override string Image => "dashboard_open";

        public override string Label => Strings.Dashboard.Open;

        protected override Task DoOnlineCommandAsync(CancellationToken cancellationToken, byte[] manufacturerData = null)
        {
            // QR is read when the command executes, so a value set after the command was created
            // still goes along.
            return OnlineOpeningService.OpenUnitByQROnlineAsync(BluetoothAddress, QR, cancellationToken, manufacturerData);
        }
    }

    /// <summary>
    /// Locking variant that sends the QR along with the address.
    /// </summary>
    public class LockOnlineByQrDashboardCommand : QrRequiredDashboardCommand
    {
        public LockOnlineByQrDashboardCommand(ILogService logService, IDialogManager dialogManager,
            IPhoneHardwareService phoneHardwareService, IOnlineOpeningService onlineOpeningService,
            ITalvatroServerLogService talvatroServerLogService, ITalvatroUnitDiscoveryService talvatroUnitDiscoveryService,
            ITalvatroCommandExecutor talvatroCommandExecutor, IAppContext appContext)
            : base(logService, dialogManager, phoneHardwareService, onlineOpeningService, talvatroServerLogService,
                talvatroUnitDiscoveryService, talvatroCommandExecutor, appContext)
        {
        }

        public override string Image => "dashboard_lock";

        public override string Label => Strings.Dashboard.Lock;

        protected override Task DoOnlineCommandAsync(CancellationToken cancellationToken, byte[] manufacturerData = null)
        {
            return OnlineOpeningService.LockUnitByQROnlineAsync(BluetoothAddress, QR, cancellationToken, manufacturerData);
        }
    }

    /// <summary>
    /// Configures the unit through the server using the address and QR, then tells the user it
    /// succeeded.
    /// </summary>
    public class ConfigureOnlineByQrDashboardCommand : QrRequiredDashboardCommand
    {
        public ConfigureOnlineByQrDashboardCommand(ILogService logService, IDialogManager dialogManager,
            IPhoneHardwareService phoneHardwareService, IOnlineOpeningService onlineOpeningService,
            ITalvatroServerLogService talvatroServerLogService, ITalvatroUnitDiscoveryService talvatroUnitDiscoveryService,
            ITalvatroCommandExecutor talvatroCommandExecutor, IAppContext appContext)
            : base(logService, dialogManager, phoneHardwareService, onlineOpeningService, talvatroServerLogService,
                talvatroUnitDiscoveryService, talvatroCommandExecutor, appContext)
        {
        }

        public override string Image => "dashboard_configureonline";

        public override string Label => Strings.Dashboard.ConfigureOnline;

        /// <summary>
        /// Async here, unlike its siblings, because a success message must follow the call.
        /// </summary>
        protected override async Task DoOnlineCommandAsync(CancellationToken cancellationToken, byte[] manufacturerData = null)
        {
            await OnlineOpeningService.ConfigureUnitByQROnlineAsync(BluetoothAddress, QR, cancellationToken, manufacturerData);
            // Shown only once the configure call has finished without throwing; an exception skips
            // it and goes to the base's fail log instead.
            ShowMessage(Shared.SuccessfullConfigured);
        }
    }
}
