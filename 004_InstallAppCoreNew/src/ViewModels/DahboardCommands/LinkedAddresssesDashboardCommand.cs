/*
 * Dashboard button that opens the linked addresses screen, passing the current install job address
 * obtained from the provider when the command runs.
 */
using System;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Strings;
using InstallApp.CoreNew.ViewModels.JobAddresses;
using GalsaNix.Services.Logs;

namespace InstallApp.CoreNew.ViewModels.DahboardCommands
{
    using Dashboard = InstallApp.CoreNew.Strings.Dashboard;

    public class LinkedAddresssesDashboardCommand : DashboardCommand
    {
        public LinkedAddresssesDashboardCommand(ILogService logService, IDialogManager dialogManager) : base(logService, dialogManager)
        {
        }

        public override string Image => "dashboard_linkeddoors";

        public override string Label => Dashboard.LinkedAddresses;

        /// <summary>
        /// Must be set before the command runs. It is invoked without a null check, and its result
        /// is the navigation parameter.
        /// </summary>
        public Func<InstallJobAddress> InstallJobAddressProvider { get; set; }

       protected override void DoCommand()
        {
            NavigateTo<LinkedAddresssesViewModel>(InstallJobAddressProvider());
        }
    }
}
