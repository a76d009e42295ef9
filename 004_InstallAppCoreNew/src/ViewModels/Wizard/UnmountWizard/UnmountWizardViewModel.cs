/*
 * Unmount-wizard shell that titles itself Unmounting and picks the first step by whether tool
 * bundles exist for the unit's type.
 */
using System;
using System.Collections.Generic;
using GalsaNix.Services.Logs;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.ToolBundles;

namespace InstallApp.CoreNew.ViewModels.Wizard.UnmountWizard
{
    public class UnmountWizardViewModel : WizardViewModel
    {
        private readonly IToolBundlesService _toolBundlesService;
        
        public UnmountWizardViewModel(ILogService logService, IDialogManager dialogManager, IJobsService jobsService, 
            IToolBundlesService toolBundlesService) : base(logService, dialogManager, jobsService)
        {
            _toolBundlesService = toolBundlesService;
        }

        public override string Title => Strings.Wizard.Unmounting;

        protected override void NavigateToFirstWizardStep()
        {
            // The null-conditional chain passes a null unit type when the job, its address or its
            // unit is missing. Without bundles, the tool step is skipped and ready-to-complete
            // receives a null bundle list.
            if (_toolBundlesService.HasToolBundlesFor(JobAddress?.Address?.Unit?.UnitType))
                NavigateTo<AdditionalToolsUnmountWizardViewModel>(JobAddress);
            else
                NavigateTo<ReadyToCompleteUnmountWizardViewModel>(Tuple.Create<InstallJobAddress, IEnumerable<ToolBundle>>(JobAddress, null));
        }
    }
}
