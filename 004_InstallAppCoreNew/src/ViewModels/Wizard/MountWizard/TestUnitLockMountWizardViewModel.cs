/*
 * Mount-wizard step whose behaviour comes from its base class. It supplies only the next hop: the
 * address, unit, battery voltage and the key's mode go to AdjustTxMountWizardViewModel.
 */
using GalsaNix.TalvatroUnitProtocol.Services.CommandExecution;
using GalsaNix.TalvatroUnitProtocol.Services.DiscoveryService;
using GalsaNix.Services.DoorProperties;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using GalsaNix.Services.Storage;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.ViewModels.Wizard.BaseWizards;
using System;

namespace InstallApp.CoreNew.ViewModels.Wizard.MountWizard
{
    public class TestUnitLockMountWizardViewModel : BaseWizards.TestUnitLockWizardViewModel
    {
        public TestUnitLockMountWizardViewModel(ILogService logService, IDialogManager dialogManager, ITalvatroCommandExecutor talvatroCommandExecutor, ITalvatroUnitDiscoveryService talvatroUnitDiscoveryService, IDoorPropertiesService doorPropertiesService, ISettingsManager settingsManager) : base(logService, dialogManager, talvatroCommandExecutor, talvatroUnitDiscoveryService, doorPropertiesService,settingsManager) { }

        protected override void Next()
        {
			// Only Key.Mode is passed on, not the key itself, so Key must be non-null when Next
			// runs.
			NavigateTo<AdjustTxMountWizardViewModel>(Tuple.Create(JobAddress, Unit, BatteryVoltage, Key.Mode));
        }
    }
}
