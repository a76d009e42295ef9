/*
 * Mount-wizard shell that titles itself Mounting and picks the first step from the job address.
 */
using GalsaNix.Services.Logs;
using InstallApp.CoreNew.Services;

namespace InstallApp.CoreNew.ViewModels.Wizard.MountWizard
{
    public class MountWizardViewModel : WizardViewModel
    {
        public MountWizardViewModel(ILogService logService, IDialogManager dialogManager, IJobsService jobsService) : base(logService, dialogManager, jobsService)
        {
        }

        public override string Title => Strings.Wizard.Mounting;

        protected override void NavigateToFirstWizardStep()
        {
            // A MOUNT job that already has a unit asks whether to replace it. Every other case,
            // including a null job address, lists the available units.
            if (JobAddress?.Address.Unit != null && JobAddress.Type == InstallJobAddressType.MOUNT)
                NavigateTo<WannaReplaceUnitMountWizardViewModel>(JobAddress);
            else
                NavigateTo<AvailableUnitsMountWizardViewModel>(JobAddress);
        }
    }
}
