/*
 * Wizard step that checks a mounted unit by sending it the key's lock command. It receives job
 * address, unit, key and battery voltage as a four-item tuple on navigation. When the step is
 * shown, units in the RF group other than RFBiometricReader are first searched for over Bluetooth,
 * and the single action button reads Test Lock only once the unit is found, otherwise Rescan.
 * Pressing the button acts on its current label, and a successful lock calls the derived class's
 * Next.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using InstallApp.CoreNew.Helpers;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Strings;
using GalsaNix.Managers;
using GalsaNix.TalvatroUnitProtocol.Services.CommandExecution;
using GalsaNix.TalvatroUnitProtocol.Services.DiscoveryService;
using GalsaNix.Utils;
using GalsaNix.Services.Exceptions;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using GalsaNix.Services.ServerLogs;
using GalsaNix.Services.Storage;
using GalsaNix.Services.DoorProperties;

namespace InstallApp.CoreNew.ViewModels.Wizard.BaseWizards
{
    using Wizard = InstallApp.CoreNew.Strings.Wizard;

    public abstract class TestUnitLockWizardViewModel : OneButtonWizardViewModel
    {
        private readonly ITalvatroCommandExecutor _talvatroCommandExecutor;
        private readonly ITalvatroUnitDiscoveryService _talvatroUnitDiscoveryService;
        private readonly ISettingsManager _settingsManager;
        private readonly IDoorPropertiesService _doorPropertiesService;

        /// <summary>
        /// Set from the fourth item of the navigation tuple.
        /// </summary>
        protected int BatteryVoltage;

        protected TestUnitLockWizardViewModel(ILogService logService, IDialogManager dialogManager, ITalvatroCommandExecutor talvatroCommandExecutor,
                                              ITalvatroUnitDiscoveryService talvatroUnitDiscoveryService, IDoorPropertiesService doorPropertiesService, 
                                              ISettingsManager settingsManager)
            : base(logService, dialogManager)
        {
            _talvatroCommandExecutor = talvatroCommandExecutor;
            _talvatroUnitDiscoveryService = talvatroUnitDiscoveryService;
            _settingsManager = settingsManager;
            _doorPropertiesService = doorPropertiesService;

            // The button starts disabled; OnShownAsync or the end of a scan enables it.
            CanPerformAction = false;
        }

        protected override Type ParameterType
        {
            get { return typeof(Tuple<InstallJobAddress, Unit, UnitKey, int>); }
        }

        public override string ScreenTitle
        {
            get
            {
                return Wizard.VerifyMount;
            }
        }

        protected override void OnNavigatedToAsync(object parameter)
        {
            base.OnNavigatedToAsync(parameter);

            var tuple = (Tuple<InstallJobAddress, Unit, UnitKey, int>)parameter;

			// A null parameter casts to null and leaves JobAddress, Unit, Key and BatteryVoltage
			// as they were.
			if (tuple == null)
            {
                return;
            }
            
            JobAddress = tuple.Item1;
            Unit = tuple.Item2;
            Key = tuple.Item3;
            BatteryVoltage = tuple.Item4;
        }

        public override async void OnShownAsync()
        {
            base.OnShownAsync();
            // Only units whose type maps to the RF group, excluding RFBiometricReader, need a
            // range check first; units with no type or in other groups get the Test Lock button at
            // once.
            if (Unit.UnitType.HasValue && UnitTypesGrouping.UnitTypes[Unit.UnitType.Value] == UnitGroupType.RF
                && Unit.UnitType != UnitType.RFBiometricReader)
            {
                await ScanForUnitAsync();
            }
            else
            {
                CanPerformAction = true;
                ActionLabel = string.Empty;
                ActionName = Wizard.TestLock;
            }
        }

		private async Task ScanForUnitAsync()
		{
			await LoadAsync(
				async cancellationToken =>
					{
						CanPerformAction = false;
						ActionLabel = Wizard.WaitingForDevice;

						DiscoveredUnit[] possibleNearByUnits;
						var bluetoothAddress = BluetoothAddressExtentions.ToLongBluetoothAddress(Unit.BluetoothAddress);
						var protocolType = _talvatroUnitDiscoveryService.PreferedProtocolTypeForKey(Key);

						// Waits 4000 milliseconds before scanning, then searches only for this
						// unit's address for up to 30000 with the key's preferred protocol; the
						// token can end either wait.
						await Task.Delay(4000, cancellationToken);
						possibleNearByUnits = await _talvatroUnitDiscoveryService.GetNearbyTalvatroUnitsAddressesWithPriorityAsync(new[] { bluetoothAddress }, 30000, protocolType, cancellationToken);

						var unitDiscovered = possibleNearByUnits.Any(discoveredUnit => discoveredUnit.BluetoothAddress == bluetoothAddress);

						// If the unit was not reported, the label says the device is off and the
						// button becomes Rescan, which PerformAction maps back to this scan.
						ActionLabel = unitDiscovered ? string.Empty : Wizard.DeviceIsOff;
						ActionName = unitDiscovered ? Wizard.TestLock : Shared.Rescan;
					});
			// Enabled once LoadAsync returns, whether or not the unit was found.
			CanPerformAction = true;
		}

		protected override async void PerformAction()
        {
            // The button's label decides the action: Test Lock locks, and any other label, namely
            // Rescan, scans again.
            if(ActionName==Wizard.TestLock)
            {
                await LockUnitAsync();
            }
            else
            {
                await ScanForUnitAsync();
            }

        }

        private async Task LockUnitAsync()
        {
            CanPerformAction = false;
            ActionLabel = Wizard.IsCommunicating;

            // The user must confirm the door-specific instructions first; a null result means the
            // dialog was cancelled.
            var doorProperties = await DialogManager.ShowSpecialDoorInstructionsDialogAsync(Key.DoorProperties, _doorPropertiesService.DoorProperties, DoorActionType.LOCK);
            if (doorProperties == null)
            {
                //User cancel action.
                CancelLoading();
                CanPerformAction = true;
                ActionLabel = string.Empty;
                return;
            }
            // The confirmed door properties are stored before the lock command is sent.
            _settingsManager.SaveDoorPropertiesSettings(doorProperties);

            await LoadAsync(async cancellationToken =>
            {
                try
            {
                    // Only the first LockDoor command of the key is sent.
                    await _talvatroCommandExecutor.ExecuteCommandsAsync(cancellationToken, Key, Key.Commands.FirstOrDefault(command => command.CommandType == TalvatroServerCommandType.LockDoor));
                    ActionLabel = string.Empty;
                    Next();
                }
            catch (Exception ex)
            {
                ActionLabel = Wizard.TestLockFailed;
                // A failure is recorded in the server log with the key's Bluetooth address and the
                // error message, then rethrown to LoadAsync.
                this.Get<ITalvatroServerLogService>().AddFailLog(FailOperationType.TestLock, Key.StringBluetoothAddress, ex.Message);
                throw ex;
            }
            finally
            {
                // Runs on success and failure alike, so the button can be pressed again either
                // way.
                CanPerformAction = true;
            }
            });
        }

        /// <summary>
        /// Moves the wizard on after a successful lock.
        /// </summary>
        protected abstract void Next();
    }
}
