/*
 * Maintain-wizard step that follows the performed-actions list. It keeps only the actions marked
 * as performed and routes them onward. They go to tool selection when the unit type has bundles,
 * and otherwise straight to the ready-to-complete step with no bundles.
 */
using GalsaNix.Services.Logs;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.Messenger;
using InstallApp.CoreNew.Services.PerformedActions;
using InstallApp.CoreNew.Services.ToolBundles;
using InstallApp.CoreNew.ViewModels.Wizard.BaseWizards;
using System;
using System.Linq;

namespace InstallApp.CoreNew.ViewModels.Wizard.MaintainWizard
{
    public class PerformedActionsMaintainWizardViewModel : PerformedActionsWizardViewModel
    {
        private readonly IToolBundlesService _bundlesService;
        public PerformedActionsMaintainWizardViewModel(ILogService logService, IDialogManager dialogManager, IPerformedActionsService performedActionsService,INotificationsManager notificationsManager, IToolBundlesService bundlesService) : base(logService, dialogManager, performedActionsService, notificationsManager) {
            _bundlesService = bundlesService;
        }

        protected override void Next()
        {
            // Both branches pass the filtered wrappers as a deferred LINQ query. The Where and
            // Select run only when the next step enumerates them, against Actions as it is at that
            // moment.
            if (_bundlesService.HasToolBundlesFor(JobAddress?.Address?.Unit?.UnitType))
            {
                NavigateTo<AdditionalToolsMaintainWizardViewModel>(Tuple.Create(JobAddress, Actions.Where(action => action.WasPerformed).Select(action => action.PerformedActionWrapper)));
            }
            else
            {
                // The explicit type arguments are needed because a bare null gives Tuple.Create no
                // type for the bundles slot. This way the tuple has the same three-slot shape with
                // the bundles left null.
                NavigateTo<ReadyToCompleteMaintainWizardViewModel>(Tuple.Create<InstallJobAddress ,System.Collections.Generic.IEnumerable<Services.ToolBundles.ToolBundle>, System.Collections.Generic.IEnumerable<PerformedActionWrapper>>(JobAddress, null, Actions.Where(action => action.WasPerformed).Select(action => action.PerformedActionWrapper)));
            }
        }
    }
}
