/*
 * Maintain-wizard step for choosing extra tool bundles. It unpacks the job address and the actions
 * recorded so far from the navigation parameter, and lets the base class run the bundle selection.
 * It then forwards the address, the chosen bundles and the same actions to the ready-to-complete
 * step. The actions are only held here so they can be passed on.
 */
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.Messenger;
using InstallApp.CoreNew.Services.PerformedActions;
using InstallApp.CoreNew.Services.ToolBundles;
using InstallApp.CoreNew.ViewModels.Wizard.BaseWizards;
using System;
using System.Collections.Generic;

namespace InstallApp.CoreNew.ViewModels.Wizard.MaintainWizard
{
    public class AdditionalToolsMaintainWizardViewModel : BaseWizards.AdditionalToolsWizardViewModel
    {
        /// <summary>
        /// Actions carried over from the previous step. Stays null if the parameter is null or is
        /// not the expected tuple.
        /// </summary>
        private IEnumerable<PerformedActionWrapper> _performedActions;

        public AdditionalToolsMaintainWizardViewModel(ILogService logService, IDialogManager dialogManager, IToolBundlesService toolBundlesService, INotificationsManager notificationsManager) : base(logService, dialogManager, toolBundlesService,  notificationsManager) { }

        protected override Type ParameterType { get { return typeof(Tuple<InstallJobAddress, IEnumerable<PerformedActionWrapper>>); } }
        protected override void OnNavigatedToAsync(object parameter)
        {
            if (parameter == null)
            {
                return;
            }

            // Both casts use as, so a parameter of another type leaves JobAddress and
            // _performedActions null instead of throwing, and the base handler still runs.
            JobAddress = (parameter as Tuple<InstallJobAddress, IEnumerable<PerformedActionWrapper>>)?.Item1;
            _performedActions = (parameter as Tuple<InstallJobAddress, IEnumerable<PerformedActionWrapper>>)?.Item2;
            // Unit is taken from the job's address rather than from the parameter, so it is null
            // whenever the address or its unit is missing.
            Unit = JobAddress?.Address?.Unit;
            base.OnNavigatedToAsync(parameter);
        }
        protected override void Next()
        {
            NavigateTo<ReadyToCompleteMaintainWizardViewModel>(Tuple.Create(JobAddress, SelectedToolBundles, _performedActions));
        }
    }
}
