/*
 * Mount-wizard step after the unit data is read; Next chooses the following step from the unit's
 * firmware version and whether the unit is configurable.
 */
using System;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Logs;
using GalsaNix.TalvatroUnitProtocol.Services.CommandExecution;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.ViewModels.Wizard.BaseWizards;
using GalsaNix.Services.OnlineOpening;
using InstallApp.CoreNew.ViewModels.Wizard.MountWizard;

namespace InstallApp.CoreNew.ViewModels.Wizard.MountWizard
{
    public class ReadUnitDataMountWizardViewModel : ReadUnitDataWizardViewModel
    {
        public ReadUnitDataMountWizardViewModel(ILogService logService, IDialogManager dialogManager, ITalvatroCommandExecutor talvatroCommandExecutor,
                IUnitsManager unitsManager, IOnlineOpeningService onlineOpeningService) 
            : base(logService, dialogManager, talvatroCommandExecutor, unitsManager, onlineOpeningService)
        {
        }

        #region Actions

        protected override void Next()
        {
            // Versions below 4.50 go to box-image selection whatever IsConfigurable says. Version
            // compares minor numbers as integers, so 4.5 and 4.49 count as older while 4.50 and
            // 5.0 do not. Newer configurable units go to lock configuration, and the rest go
            // straight to the open test with only the job, unit and key.
            if (Unit.SoftwareVersion < new Version(4,50))
                NavigateTo<SelectBoxImageMountWizardViewModel>(Tuple.Create(JobAddress, Unit, Key, QrCode, ManufacturerData));
            else if (Unit.IsConfigurable)
                NavigateTo<ConfigureLockMountWizardViewModel>(Tuple.Create(JobAddress, Unit, Key, QrCode, ManufacturerData));
            else
                NavigateTo<TestUnitOpenMountWizardViewModel>(Tuple.Create(JobAddress, Unit, Key));
        }

        #endregion

    }

}
