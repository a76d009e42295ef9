/*
 * Dashboard button that opens the linked addresses management screen, handing it the install job
 * address returned by the provider when the command runs.
 */
using System;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Strings;
using InstallApp.CoreNew.ViewModels.JobAddresses.LinkedAddressesManagement;
using GalsaNix.Services.Logs;

namespace InstallApp.CoreNew.ViewModels.DahboardCommands
{
    using Dashboard = InstallApp.CoreNew.Strings.Dashboard;

    public class ManageLinkedAddressesDashboardCommand : DashboardCommand
    {
        public ManageLinkedAddressesDashboardCommand(ILogService logService, IDialogManager dialogManager) : base(logService, dialogManager)
        {
        }

        public override string Image => "dashboard_managelinkedaddresses";

        public override string Label => Dashboard.ManageLinkedAddresses;

        /// <summary>
        /// Must be assigned before the button is used, because DoCommand calls it directly without
        /// a null check.
        /// </summary>
        public Func<InstallJobAddress> InstallJobAddressProvider { get; set; }

        protected override void DoCommand()
        {
            NavigateTo<ManageLinkedAddressesViewModel>(InstallJobAddressProvider());
        }
    }
}
