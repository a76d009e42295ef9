/*
 * Mount-wizard step after a box image is chosen. Configurable units go to lock configuration with
 * the key, QR code and manufacturer data. Other units go straight to the open test with only the
 * address, unit and key.
 */
using GalsaNix.Services.Logs;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.ViewModels.Wizard.BaseWizards;
using System;

namespace InstallApp.CoreNew.ViewModels.Wizard.MountWizard
{
    public class SelectBoxImageMountWizardViewModel : SelectBoxImageWizardViewModel
    {
        public SelectBoxImageMountWizardViewModel(ILogService logService, IDialogManager dialogManager) : base(logService, dialogManager) { }

        protected override void Next()
        {
            // Unit is dereferenced without a null check, so it must be set before Next runs.
            if (Unit.IsConfigurable)
            {
                NavigateTo<ConfigureLockMountWizardViewModel>(Tuple.Create(JobAddress, Unit, Key, QrCode, ManufacturerData));
            }
            else
            {
                NavigateTo<TestUnitOpenMountWizardViewModel>(Tuple.Create(JobAddress, Unit, Key));
            }
        }
    }
}
