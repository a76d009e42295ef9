/*
 * Dashboard button that cancels an install job address. It first lets the user pick the tool
 * bundles used, but only when bundles exist for the unit type. It then asks for a cancel reason
 * and a yes/no confirmation. Inside a busy, cancellable load it finally reports the picked bundles
 * and cancels the address through the jobs service.
 */
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.Messenger;
using InstallApp.CoreNew.Services.ToolBundles;
using InstallApp.CoreNew.Strings;
using InstallApp.CoreNew.ViewModels.Wizard.BaseWizards;

namespace InstallApp.CoreNew.ViewModels.DahboardCommands
{
    public class CancelJobAddressDashboardCommand : DashboardCommand
    {
        private readonly IJobsService _jobsService;
        private readonly INotificationsManager _notificationsManager;
        private readonly IToolBundlesService _toolBundlesService;

        public CancelJobAddressDashboardCommand(ILogService logService, IDialogManager dialogManager,
            IJobsService jobsService, IToolBundlesService toolBundlesService,
            INotificationsManager notificationsManager)
            : base(logService, dialogManager)
        {
            _notificationsManager = notificationsManager;
            _jobsService = jobsService;
            _toolBundlesService = toolBundlesService;
        }

        public override string Image => "dashboard_cancel";

        public override string Label => Shared.Cancel;

        public Func<int> InstallJobAddressIdProvider { get; set; }

        public Func<UnitType?> UnitTypeProvider { get; set; }

        protected override async void DoCommand()
        {
            // The selection is materialised once, so the user's choice is fixed before the later
            // dialogs and is enumerated only one time.
            var toolBundles = (await AskForToolBundlesAsync()).ToArray();

            string cancelReason = await DialogManager.ShowInputDialogAsync(JobAddress.CancelReason_DialogTitle, "",
                "");

            // If the user declines, nothing is sent, and the bundles picked earlier are discarded.
            if (!await DialogManager.ShowYesNoQuestionAsync(JobAddress.CancelJobAddress_DialogTitle, cancelReason,
                Shared.Yes))
                return;

            await LoadAsync(async cancellationToken =>
            {
                // Bundles are reported before the cancel, and only when at least one was picked.
                if (toolBundles.Any())
                    await
                        _toolBundlesService.ReportUsedBundlesAsync(InstallJobAddressIdProvider.Invoke(), toolBundles,
                            cancellationToken);

                // The id provider is invoked again here rather than cached, so its value is read
                // at the moment each call is made.
                await
                    _jobsService.CancelInstallJobAddressAsync(InstallJobAddressIdProvider.Invoke(), cancelReason,
                        cancellationToken);
            });
        }

        /// <summary>
        /// Returns an empty list without showing a dialog when the service has no bundles for the
        /// unit type. Otherwise it wraps each bundle group in a view model, shows the selection
        /// dialog and returns the bundles the user chose.
        /// </summary>
        private async Task<IEnumerable<ToolBundle>> AskForToolBundlesAsync()
        {
            if (!_toolBundlesService.HasToolBundlesFor(UnitTypeProvider.Invoke()))
                return new List<ToolBundle>();

            var toolBundles =
                _toolBundlesService.GetToolBundles(UnitTypeProvider.Invoke())
                    .Select(group => new ToolBundleGroupViewModel(DialogManager, _notificationsManager, group))
                    .ToList();
            return (await DialogManager.ShowToolBundleSelectionAsync(Strings.Wizard.WhatBundles, toolBundles)).Select(bundle => bundle.Bundle);
        }
    }
}
