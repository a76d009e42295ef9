/*
 * Mount-wizard step with two exits, both called from the base class. NextToAdjust goes to
 * AdjustTxMountWizardViewModel with only the key's mode. NextToLock goes to the lock test step
 * with the whole key.
 */
using GalsaNix.TalvatroUnitProtocol.Services.CommandExecution;
using GalsaNix.Services.DoorProperties;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using GalsaNix.Services.Storage;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.ViewModels.Wizard.BaseWizards;
using System;

namespace InstallApp.CoreNew.ViewModels.Wizard.MountWizard
{
    public class TestUnitOpenMountWizardViewModel : BaseWizards.TestUnitOpenWizardViewModel
    {
        public TestUnitOpenMountWizardViewModel(ILogService logService, IDialogManager dialogManager, ITalvatroCommandExecutor talvatroCommandExecutor,IUnitsManager unitsManager, IDoorPropertiesService doorPropertiesService, ISettingsManager settingsManager) : base(logService, dialogManager, talvatroCommandExecutor, unitsManager, doorPropertiesService, settingsManager) { }

        protected override void NextToAdjust()
        {
            NavigateTo<AdjustTxMountWizardViewModel>(Tuple.Create(JobAddress, Unit, BatteryVoltage, Key.Mode));
        }

        protected override void NextToLock()
        {
            // The whole key is passed here, and the lock step later reads Key.Mode from it. Note
            // that this tuple puts the key before the battery voltage, an order that differs from
            // the adjust hop.
            NavigateTo<TestUnitLockMountWizardViewModel>(Tuple.Create(JobAddress, Unit, Key, BatteryVoltage));
        }
    }
}
