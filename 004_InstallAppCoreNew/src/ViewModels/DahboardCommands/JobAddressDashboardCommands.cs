using GalsaNix.Services.Logs;
using System;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.ViewModels.Wizard.MountWizard;

namespace InstallApp.CoreNew.ViewModels.DahboardCommands
{
    /// <summary>
    /// Mounts another unit at the address: the mount wizard starts with the list of nearby units,
    /// as the address is not a mount task.
    /// </summary>
    public class ReplaceUnitDashboardCommand : DashboardCommand
    {
        public ReplaceUnitDashboardCommand(ILogService logService, IDialogManager dialogManager)
            : base(logService, dialogManager)
        {
        }

        public Func<InstallJobAddress> InstallJobAddressProvider { get; set; }

        public override string Image => "dashboard_replaceunit";

        public override string Label => Strings.Dashboard.ReplaceUnit;

        protected override void DoCommand()
        {
            NavigateTo<MountWizardViewModel>(InstallJobAddressProvider());
        }
    }

    /// <summary>
    /// Puts a cancelled or completed address back to new; the jobs service announces the change.
    /// </summary>
    public class RestoreJobAddressDashboardCommand : DashboardCommand
    {
        private readonly IJobsService _jobsService;

        public RestoreJobAddressDashboardCommand(ILogService logService, IDialogManager dialogManager, IJobsService jobsService)
            : base(logService, dialogManager)
        {
            _jobsService = jobsService;
        }

        public Func<int> InstallJobAddressIdProvider { get; set; }

        public override string Image => "dashboard_restore";

        public override string Label => Strings.Dashboard.RestoreJobAddress;

        protected override async void DoCommand()
        {
            await LoadAsync(cancellationToken => _jobsService.ResetInstallJobAddressAsync(InstallJobAddressIdProvider(), cancellationToken));
        }
    }
}
