/*
 * Dashboard button that opens the job address history screen, passing the current install job
 * address from the provider as the navigation parameter.
 */
using System;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Strings;
using InstallApp.CoreNew.ViewModels.JobAddresses.History;
using GalsaNix.Services.Logs;

namespace InstallApp.CoreNew.ViewModels.DahboardCommands
{
    using Dashboard = InstallApp.CoreNew.Strings.Dashboard;

    public class AddressHistoryDashboardCommand : DashboardCommand
    {
        public AddressHistoryDashboardCommand(ILogService logService, IDialogManager dialogManager) : base(logService, dialogManager)
        {
        }

        /// <summary>
        /// Must be set before the command runs, because DoCommand calls it without a null check.
        /// </summary>
        public Func<InstallJobAddress> InstallJobAddressProvider { get; set; }

        public override string Image => "dashboard_notes";

        public override string Label => Dashboard.History;

        protected override void DoCommand()
        {
            NavigateTo<JobAddressHistoryViewModel>(InstallJobAddressProvider());
        }
    }
}
