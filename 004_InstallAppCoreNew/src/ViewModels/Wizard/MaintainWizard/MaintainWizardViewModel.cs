/*
 * Entry point of the maintenance wizard. It picks the first step by asking the tool bundle service
 * whether the unit type on the job's address has any bundles.
 */
using GalsaNix.Services.Logs;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.ToolBundles;
using System;
using System.Collections.Generic;

namespace InstallApp.CoreNew.ViewModels.Wizard.MaintainWizard
{
    public class MaintainWizardViewModel : WizardViewModel
    {
        private readonly IToolBundlesService _bundlesService;

        public MaintainWizardViewModel(ILogService logService, IDialogManager dialogManager, IJobsService jobsService, IToolBundlesService bundlesService) : base(logService, dialogManager, jobsService)
        {
            _bundlesService = bundlesService;
        }

        public override string Title => Strings.Wizard.Maintaining;

        protected override void NavigateToFirstWizardStep()
        {
            // When the address or its unit is missing, null is passed as the unit type. With
            // bundles, the tools step comes first and gets an empty actions list, since nothing
            // has been recorded yet. Otherwise the performed-actions step starts with only the
            // address.
            if (_bundlesService.HasToolBundlesFor(JobAddress?.Address?.Unit?.UnitType))
            {
                NavigateTo<AdditionalToolsMaintainWizardViewModel>(Tuple.Create(JobAddress, new List<Services.PerformedActions.PerformedActionWrapper>()));
            }
            else
            {
                NavigateTo<PerformedActionsMaintainWizardViewModel>(JobAddress);
            }
        }
    }
}
