/*
 * Yes/no mount-wizard step. Yes goes to reading the data of the unit already on the job's address.
 * No goes to the list of available units with only the address.
 */
using GalsaNix.Services.Logs;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.ViewModels.Wizard.BaseWizards;
using System;

namespace InstallApp.CoreNew.ViewModels.Wizard.MountWizard
{
    public class WannaReplaceUnitMountWizardViewModel : YesNoWizardViewModel
    {
        public WannaReplaceUnitMountWizardViewModel(ILogService logService, IDialogManager dialogManager) : base(logService, dialogManager) { }

        protected override void Yes()
        {
            // The current unit is taken from the address and is null when the address or its unit
            // is missing.
            NavigateTo<ReadUnitDataMountWizardViewModel>(Tuple.Create(JobAddress, JobAddress?.Address?.Unit));
        }

        protected override void NoAsync()
        {
            NavigateTo<AvailableUnitsMountWizardViewModel>(JobAddress);
        }
    }
}
