/*
 * Wizard step that tests a mounted unit by opening it and then reading its battery voltage. It
 * receives job address, unit and key on navigation. Pressing the button asks the user to confirm
 * door-specific instructions and stores them. It then sends the key's open command together with
 * its minor commands and requests a voltage preset. On success it moves to the lock step when the
 * key is lockable and to the adjust step otherwise.
 */
using System;
using System.Linq;
using InstallApp.CoreNew.Helpers;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Strings;
using GalsaNix.Managers;
using GalsaNix.TalvatroUnitProtocol.Akep.Commands;
using GalsaNix.TalvatroUnitProtocol.Services.CommandExecution;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using GalsaNix.Services.Storage;
using GalsaNix.Services.DoorProperties;

namespace InstallApp.CoreNew.ViewModels.Wizard.BaseWizards
{
    using Wizard = InstallApp.CoreNew.Strings.Wizard;

    public abstract class TestUnitOpenWizardViewModel : OneButtonWizardViewModel
    {
        private readonly ITalvatroCommandExecutor _talvatroCommandExecutor;
        private readonly IUnitsManager _unitsManager;
        private readonly IDoorPropertiesService _doorPropertiesService;
        private readonly ISettingsManager _settingsManager;

        protected int BatteryVoltage;

        protected TestUnitOpenWizardViewModel(ILogService logService, IDialogManager dialogManager, ITalvatroCommandExecutor talvatroCommandExecutor,
                                              IUnitsManager unitsManager, IDoorPropertiesService doorPropertiesService, ISettingsManager settingsManager)
            : base(logService, dialogManager)
        {
            _talvatroCommandExecutor = talvatroCommandExecutor;
            _unitsManager = unitsManager;
            _doorPropertiesService = doorPropertiesService;
            _settingsManager = settingsManager;
            // The button label is fixed here; OnShownAsync only enables the button and clears the
            // status text.
            ActionName = Wizard.TestOpen;
        }

        protected override Type ParameterType
        {
            get { return typeof(Tuple<InstallJobAddress, Unit, UnitKey>); }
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

            var tuple = (Tuple<InstallJobAddress, Unit, UnitKey>)parameter;

			if (tuple == null)
            {
                return;
            }
			
			JobAddress = tuple.Item1;
            Unit = tuple.Item2;
            Key = tuple.Item3;
        }

        public override void OnShownAsync()
        {
            base.OnShownAsync();
            CanPerformAction = true;
            ActionLabel = string.Empty;
        }

        protected override async void PerformAction()
        {
            CanPerformAction = false;
            ActionLabel = Wizard.IsCommunicating;
            // The open command is used as the major command; FirstOrDefault gives null if the
            // key has none.
            var majorCommand = Key.Commands.FirstOrDefault(command => command.CommandType == TalvatroServerCommandType.OpenDoor);
            // Every non-major command of the key is sent alongside the open command.
            var minorCommands
                    = Key.Commands.Where(command => !command.IsMajorCommand)
                                    .ToList();

			// A SendVoltageAndRsssi command with a fixed value is added only when the key has
			// none, so it is not sent twice.
			if (minorCommands.All(command => command.CommandType != TalvatroServerCommandType.SendVoltageAndRsssi))
            {
                minorCommands.Add(new TalvatroServerCommand { Type = (int)TalvatroServerCommandType.SendVoltageAndRsssi, Value = "FALSE;FALSE;FALSE" });
            }

            var doorProperties = await DialogManager.ShowSpecialDoorInstructionsDialogAsync(Key.DoorProperties, _doorPropertiesService.DoorProperties, DoorActionType.OPEN);
            if (doorProperties == null)
            {
                //User cancel action.
                CancelLoading();
                CanPerformAction = true;
                ActionLabel = string.Empty;
                return;
            }
            // The confirmed properties are saved before anything is sent to the unit.
            _settingsManager.SaveDoorPropertiesSettings(doorProperties);
            await LoadAsync(async cancellationToken =>
                {
                    await _talvatroCommandExecutor.ExecuteCommandsAsync(cancellationToken, Key, majorCommand, minorCommands.ToArray());
					// After the commands run, a Voltage preset is requested; a null reply counts
					// as a failed test and is thrown with the TestOpenFailed text.
					var unitKey = await _talvatroCommandExecutor.SendPresetCommandAsync(cancellationToken, Key, PresetCommand.Voltage);
					if (unitKey == null)
					{
						throw new Exception(Wizard.TestOpenFailed);
					}
					else
					{
						// Only non-null results of type BatteryStatus are given to BatteryHelper
						// to compute the voltage.
						BatteryVoltage = BatteryHelper.GetBatteryValue(unitKey.CommandResults.Where(commandResult => commandResult != null && commandResult.CommandOptionType == TalvatroUnitCommandDataType.BatteryStatus).ToList());
					}
                    ActionLabel = string.Empty;
                    Next();
                });
            // Re-enabled after LoadAsync returns.
            CanPerformAction = true;
        }

        private void Next()
        {
            // A lockable key leads to the lock test next; otherwise the wizard goes straight to
            // adjustment.
            if (Key.IsLockable)
            {
                NextToLock();
                return;
            }

            NextToAdjust();
        }

        protected abstract void NextToAdjust();

        protected abstract void NextToLock();
    }
}
