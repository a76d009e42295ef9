/*
 * Mount-wizard step for choosing extra tool bundles. It receives the job address, unit, battery
 * voltage and door-properties mask as a four-item tuple, keeps them, then loads the unit's key
 * asynchronously. A failed key load shows an error and closes the step. Next forwards the
 * collected data to the firmware-update step or the ready-to-complete step, depending on the
 * loaded key.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.Messenger;
using InstallApp.CoreNew.Services.ToolBundles;
using InstallApp.CoreNew.Strings;
using InstallApp.CoreNew.ViewModels.Wizard.BaseWizards;
using InstallApp.CoreNew.ViewModels.Wizard.MountWizard;

namespace InstallApp.CoreNew.ViewModels.Wizard.MountWizard
{
    public class AdditionalToolsMountWizardViewModel : AdditionalToolsWizardViewModel
    {
        #region Dependencies

        private readonly IUnitsManager _unitsManager;

        #endregion


        #region Data parameters

        /// <summary>
        /// Battery voltage and the door mask are stored only so Next can pass them on.
        /// </summary>
        protected int BatteryVoltage;
        protected long? DoorPropertiesMask { get; set; }

        #endregion

        public AdditionalToolsMountWizardViewModel(ILogService logService, IDialogManager dialogManager,
            IToolBundlesService toolBundlesService, INotificationsManager notificationsManager, IUnitsManager unitsManager) :
            base(logService, dialogManager, toolBundlesService, notificationsManager)
        {
            _unitsManager = unitsManager;
        }


        #region Json parameters

        /// <summary>
        /// Tells Init to deserialize the navigation JSON into this four-item tuple; the item order
        /// must match the tuple the sending step builds.
        /// </summary>
        protected override Type ParameterType => typeof(Tuple<InstallJobAddress, Unit, int, long?>);

        #endregion

        protected override async void OnNavigatedToAsync(object parameter)
        {
            if (parameter == null)
                return;
            
            // The fields are set before the base call, so anything the base reads is already
            // filled.
            JobAddress = ((Tuple<InstallJobAddress, Unit, int, long?>)parameter).Item1;
            Unit = ((Tuple<InstallJobAddress, Unit, int, long?>)parameter).Item2;
            BatteryVoltage = ((Tuple<InstallJobAddress, Unit, int, long?>)parameter).Item3;
            DoorPropertiesMask = ((Tuple<InstallJobAddress, Unit, int, long?>)parameter).Item4;
            base.OnNavigatedToAsync(parameter);

            try
            {
                // Uses the view model's current token, so hiding the view cancels the call. Any
                // exception from the key load, an OperationCanceledException included, shows the
                // failure message and closes this step.
                Key = await LoadKeyAsync(CancellationToken);
            }
            catch (Exception)
            {
                ShowMessage(Errors.UnsuccessfullOperation_Content);
                NavigateFrom(this);
            }
        }

        protected Task<UnitKey> LoadKeyAsync(CancellationToken cancellationToken)
            => _unitsManager.GetKeyForUnitAsync(cancellationToken, Unit.BluetoothAddress, JobAddress.Id, true);


        #region Actions

        protected override void Next()
        {
            // A pending firmware update adds the key, QR code and manufacturer data to the
            // hand-off, making an eight-item tuple; otherwise five items go on.
            if (Key.FirmwareUpdateAvailable)
                NavigateTo<DFUMountWizardViewModel>(Tuple.Create(JobAddress, Unit, Key, QrCode, ManufacturerData,
                    BatteryVoltage, DoorPropertiesMask, SelectedToolBundles));
            else
                NavigateTo<ReadyToCompleteMountWizardViewModel>(Tuple.Create(JobAddress, Unit, BatteryVoltage, DoorPropertiesMask,
                    SelectedToolBundles));
        }

        #endregion
    }

}
