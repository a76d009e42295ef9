/*
 * Mount-wizard step for special door instructions. On arrival it fetches the unit's key through
 * the units manager. On Next it folds the door property choices into a bit mask and routes to tool
 * selection, firmware update or completion. In both methods a ServerException is shown in an OK
 * dialog, and any other exception is caught and dropped. The key fetched on arrival decides the
 * firmware-update branch later.
 */
using GalsaNix.Services.Keys;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using GalsaNix.Services.Server;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.Messenger;
using InstallApp.CoreNew.Services.ToolBundles;
using InstallApp.CoreNew.ViewModels.Wizard.BaseWizards;
using System;
using System.Collections.Generic;

namespace InstallApp.CoreNew.ViewModels.Wizard.MountWizard
{
    public class SpecialDoorInstructionsMountWizardViewModel : SpecialDoorInstructionsWizardViewModel
    {
        public SpecialDoorInstructionsMountWizardViewModel(ILogService logService, IDialogManager dialogManager, IToolBundlesService toolBundlesService, INotificationsManager notificationsManager, IKeysService keysService, GalsaNix.Services.DoorProperties.IDoorPropertiesService doorPropertiesService, IUnitsManager unitsManager)
            : base(logService, dialogManager, toolBundlesService, notificationsManager, keysService, doorPropertiesService, unitsManager) { }

        protected override async void OnNavigatedToAsync(object parameter)
        {
            // Busy is set before anything else and cleared in finally, so the early return on a
            // null parameter also clears it.
            SetIsBusy();
            base.OnNavigatedToAsync(parameter);
            try
            {
                if (parameter == null)
                {
                    return;
                }
                // Expects the address, unit, an int and a Bluetooth mode. A tuple of another shape
                // throws here; the exception is not a ServerException, so it is dropped without a
                // dialog.
                var tuple = (Tuple<InstallJobAddress, Unit, int, BtMode?>)parameter;
                // The unit's Bluetooth address and the job id are read from the tuple, not from
                // the properties.
                Key = await _unitsManager.GetKeyForUnitAsync(CancellationToken, tuple.Item2.BluetoothAddress, tuple.Item1.Id, false);
            }
            catch (Exception ex)
            {
                if (ex is ServerException)
                {
                    DialogManager.ShowOkMessage(ex.Message);
                }
            }
            finally
            {
                UnsetIsBusy();
            }
        }
        protected override async void NextAsync()
        {
            try
            {
                // The mask is rebuilt from zero on each call, so choices from an earlier Next do
                // not linger. Example: bit 0 enabled, bit 1 disabled and bit 3 enabled give 1 | 0
                // | 8 = 9.
                DoorPropertiesMask = 0;
                foreach (var item in DoorProperties)
                {
                    DoorPropertiesMask |= ((item.ShouldBeEnabled ? 1 : 0) << item.Bit);
                }

                // Tool bundles take precedence. When they exist, the firmware check is not made
                // here and the key is not passed on. Without bundles, the DFU step gets the full
                // context with a null bundle list.
                if (_toolBundlesService.HasToolBundlesFor(Unit?.UnitType))
                {
                    NavigateTo<AdditionalToolsMountWizardViewModel>(Tuple.Create(JobAddress, Unit, BatteryVoltage, DoorPropertiesMask));
                }
                else if (Key.FirmwareUpdateAvailable)
                {
                    NavigateTo<DFUMountWizardViewModel>(Tuple.Create(JobAddress, Unit, Key, QrCode, ManufacturerData, BatteryVoltage, DoorPropertiesMask, (IEnumerable<ToolBundle>)null));
                }
                else
                {
                    // The null bundles are cast so that the last tuple slot is typed
                    // IEnumerable<ToolBundle>, the shape ReadyToCompleteMountWizardViewModel casts
                    // its parameter to.
                    NavigateTo<ReadyToCompleteMountWizardViewModel>(Tuple.Create(JobAddress, Unit, BatteryVoltage, DoorPropertiesMask, (IEnumerable<ToolBundle>)null));
                }
            }
            catch (Exception ex)
            {
                if (ex is ServerException)
                {
                    DialogManager.ShowOkMessage(ex.Message);
                }
            }
        }
    }
}
