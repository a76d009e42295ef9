/*
 * Dashboard commands that act on one unit through its UnitKey. Open and lock run a command stored
 * on the key over Bluetooth, and the LED command builds its own command from the user's choice.
 * Read-status navigates to the status screen, and configure-online asks the server to configure
 * the unit for a job. The shared base enables them only while idle with a key set. Its
 * ExecuteKeyCommandAsync picks the key's command by type and runs it under LoadAsync.
 */
using GalsaNix.TalvatroUnitProtocol.Services.CommandExecution;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using GalsaNix.Services.OnlineOpening;
using System.Linq;
using System.Threading.Tasks;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Strings;
using InstallApp.CoreNew.ViewModels.JobAddresses;

namespace InstallApp.CoreNew.ViewModels.DahboardCommands
{
    /// <summary>
    /// Base for commands that work on one unit; the dashboards hand each one the unit's key.
    /// </summary>
    public abstract class UnitOperationDashboardCommand : DashboardCommand
    {
        /// <summary>
        /// Shared by the Bluetooth commands; the read-status and configure-online commands do not
        /// use it.
        /// </summary>
        protected readonly ITalvatroCommandExecutor TalvatroCommandExecutor;

        protected UnitOperationDashboardCommand(ILogService logService, IDialogManager dialogManager,
            ITalvatroCommandExecutor talvatroCommandExecutor)
            : base(logService, dialogManager)
        {
            TalvatroCommandExecutor = talvatroCommandExecutor;
        }

        /// <summary>
        /// Set by the dashboard before execution; each subclass reads it when it runs, not when it
        /// is built.
        /// </summary>
        public UnitKey UnitKey { get; set; }

        /// <summary>
        /// Subclasses that read the key rely on this check running first.
        /// </summary>
        protected override bool IsEnabledInternal => !IsBusy && UnitKey != null;

        /// <summary>
        /// Runs the key's own command of the given type over Bluetooth.
        /// </summary>
        protected async Task ExecuteKeyCommandAsync(TalvatroServerCommandType commandType)
        {
            // Takes the first command on the key whose type matches; if the key holds none, null
            // is what reaches the executor. The lookup runs inside the delegate, so it uses the
            // key as it stands when LoadAsync runs it.
            await LoadAsync(cancellationToken => TalvatroCommandExecutor.ExecuteCommandsAsync(cancellationToken, UnitKey,
                UnitKey.Commands.FirstOrDefault(command => command.CommandType == commandType)));
        }
    }

    public class OpenDashboardCommand : UnitOperationDashboardCommand
    {
        public OpenDashboardCommand(ILogService logService, IDialogManager dialogManager,
            ITalvatroCommandExecutor talvatroCommandExecutor)
            : base(logService, dialogManager, talvatroCommandExecutor)
        {
        }

        public override string Image => "dashboard_open";

        public override string Label => Strings.Dashboard.Open;

        protected override async void DoCommand()
        {
            await ExecuteKeyCommandAsync(TalvatroServerCommandType.OpenDoor);
        }
    }

    public class LockDashboardCommand : UnitOperationDashboardCommand
    {
        public LockDashboardCommand(ILogService logService, IDialogManager dialogManager,
            ITalvatroCommandExecutor talvatroCommandExecutor)
            : base(logService, dialogManager, talvatroCommandExecutor)
        {
        }

        public override string Image => "dashboard_lock";

        public override string Label => Strings.Dashboard.Lock;

        /// <summary>
        /// The base check comes first, so IsLockable is never read on a null key; a key that is not
        /// lockable disables the command.
        /// </summary>
        protected override bool IsEnabledInternal => base.IsEnabledInternal && UnitKey.IsLockable;

        protected override async void DoCommand()
        {
            await ExecuteKeyCommandAsync(TalvatroServerCommandType.LockDoor);
        }
    }

    public class ReadStatusDashboardCommand : UnitOperationDashboardCommand
    {
        public ReadStatusDashboardCommand(ILogService logService, IDialogManager dialogManager,
            ITalvatroCommandExecutor talvatroCommandExecutor)
            : base(logService, dialogManager, talvatroCommandExecutor)
        {
        }

        public override string Image => "dashboard_readstatus";

        public override string Label => Strings.Dashboard.ReadStatus;

        protected override void DoCommand()
        {
            // Passes the key as the navigation parameter; no Bluetooth work happens here.
            NavigateTo<ReadUnitStatusViewModel>(UnitKey);
        }
    }

    /// <summary>
    /// Switches the unit's LEDs on or off, as the user picks.
    /// </summary>
    public class ManageLedsDashboardCommand : UnitOperationDashboardCommand
    {
        public ManageLedsDashboardCommand(ILogService logService, IDialogManager dialogManager,
            ITalvatroCommandExecutor talvatroCommandExecutor)
            : base(logService, dialogManager, talvatroCommandExecutor)
        {
        }

        public override string Image => "dashboard_manageleds";

        public override string Label => ManageLEDs.LED;

        protected override async void DoCommand()
        {
            var choice = await DialogManager.ShowSelectionAsync(ManageLEDs.LED, ManageLEDs.LEDon, ManageLEDs.LEDoff);
            // A null choice means the selection was dismissed; returning here sends nothing.
            if (choice == null)
                return;

            // Passes null where the key's own command would go and supplies one command built here
            // instead.
            await LoadAsync(cancellationToken => TalvatroCommandExecutor.ExecuteCommandsAsync(cancellationToken, UnitKey, null,
                new[]
                {
                    new TalvatroServerCommand
                    {
                        // The value is "1" only when the chosen text equals the LED-on label; any
                        // other choice sends "0".
                        Type = (int)TalvatroServerCommandType.SetLedOnOffStatus,
                        Value = ManageLEDs.LEDon.Equals(choice) ? "1" : "0"
                    }
                }));
        }
    }

    /// <summary>
    /// Configures the unit online for the job address it is mounted on.
    /// </summary>
    public class ConfigureOnlineDashboardCommand : UnitOperationDashboardCommand
    {
        private readonly IOnlineOpeningService _onlineOpeningService;

        public ConfigureOnlineDashboardCommand(ILogService logService, IDialogManager dialogManager,
            ITalvatroCommandExecutor talvatroCommandExecutor, IOnlineOpeningService onlineOpeningService)
            : base(logService, dialogManager, talvatroCommandExecutor)
        {
            _onlineOpeningService = onlineOpeningService;
        }

        /// <summary>
        /// May stay null; it is passed to the server as is, and the enable check does not require
        /// it.
        /// </summary>
        public int? InstallJobAddressId { get; set; }

        /// <summary>
        /// Like the address id, may be null and is passed through unchanged.
        /// </summary>
        public int? InstallJobId { get; set; }

        public override string Image => "dashboard_configureonline";

        public override string Label => Strings.Dashboard.ConfigureOnline;

        protected override async void DoCommand()
        {
            await LoadAsync(async cancellationToken =>
            {
                // Uses the key's string form of the Bluetooth address.
                await _onlineOpeningService.ConfigureUnitOnlineAsync(UnitKey.StringBluetoothAddress, InstallJobId, InstallJobAddressId, cancellationToken);
                // Shown only if the server call finishes without throwing.
                ShowMessage(Shared.SuccessfullConfigured);
            });
        }
    }
}
