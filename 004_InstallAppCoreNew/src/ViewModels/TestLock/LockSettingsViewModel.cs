/*
 * Shows a unit's lock settings as editable groups and writes them back through the settings
 * service. Navigation supplies a tuple whose first four items go to every read and write, and
 * whose presets feed the motor slider. Starting the screen reads the settings. CreateGroups then
 * wraps each reported part in a group whose editors write straight into that same settings object,
 * so Save sends whatever was edited. Both commands re-check CanExecute whenever IsBusy changes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Resources;
using System.Windows.Input;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.SettingsService;
using InstallApp.CoreNew.Strings;

namespace InstallApp.CoreNew.ViewModels.TestLock
{
    /// <summary>
    /// Reads a unit's lock settings through the server, shows them in groups and writes the edited
    /// copy back. The parameter is (QR, manufacturer data, job address id, Bluetooth address,
    /// presets); the configure-lock wizard step sends the first four.
    /// </summary>
    public class LockSettingsViewModel : BaseFullScreenViewModel
    {
        private readonly ITalvatroSettingsService _talvatroSettingsService;
        private string _qr;
        private byte[] _manufacturerData;
        private int? _jobAddressId;
        private string _bluetoothAddress;
        private UnitSettingsPreset[] _presets;
        /// <summary>
        /// Replaced by each successful read; the group editors hold references into it, so Save
        /// writes their edits.
        /// </summary>
        private TalvatroLockSettings _settings;
        private CoreCommand _refreshCommand;
        private CoreCommand _saveCommand;

        public LockSettingsViewModel(ILogService logService, IDialogManager dialogManager, ITalvatroSettingsService talvatroSettingsService)
            : base(logService, dialogManager)
        {
            _talvatroSettingsService = talvatroSettingsService;
        }

        public override string Title => Strings.LockSettings.Title;

        protected override ResourceManager ResourceManager => Strings.LockSettings.ResourceManager;

        /// <summary>
        /// Must match the cast in OnNavigatedToAsync item for item.
        /// </summary>
        protected override Type ParameterType => typeof(Tuple<string, byte[], int?, string, UnitSettingsPreset[]>);

        public ObservableCollection<TalvatroSettingsGroup> Groups { get; } = new ObservableCollection<TalvatroSettingsGroup>();

        /// <summary>
        /// Created on first access; until then the busy handler has no command to refresh.
        /// </summary>
        public ICommand RefreshCommand => _refreshCommand ?? (_refreshCommand = new CoreCommand(Refresh, () => !IsBusy));

        /// <summary>
        /// Stays disabled until a read has set _settings.
        /// </summary>
        public ICommand SaveCommand => _saveCommand ?? (_saveCommand = new CoreCommand(Save, () => !IsBusy && _settings != null));

        protected override void OnNavigatedToAsync(object parameter)
        {
            base.OnNavigatedToAsync(parameter);
            // With no parameter the fields keep their defaults, and the read on start is still
            // made with them.
            if (parameter == null)
                return;

            // Any other parameter type throws here.
            var parameters = (Tuple<string, byte[], int?, string, UnitSettingsPreset[]>)parameter;
            _qr = parameters.Item1;
            _manufacturerData = parameters.Item2;
            _jobAddressId = parameters.Item3;
            _bluetoothAddress = parameters.Item4;
            _presets = parameters.Item5;
        }

        protected override void OnStarting()
        {
            base.OnStarting();
            // Reads the settings as soon as the screen starts, using the fields set from the
            // navigation parameter.
            Refresh();
        }

        protected override void OnIsBusyChanged()
        {
            base.OnIsBusyChanged();
            // Null-conditional because either command may not have been created yet.
            _refreshCommand?.RaiseCanExecuteChanged();
            _saveCommand?.RaiseCanExecuteChanged();
        }

        private async void Refresh()
        {
            await LoadAsync(async cancellationToken =>
            {
                // If the read throws, _settings and the groups keep their previous contents.
                _settings = await _talvatroSettingsService.ReadUnitSettingsAsync(_jobAddressId, _bluetoothAddress, _qr, _manufacturerData, cancellationToken);
                CreateGroups();
            });
        }

        private async void Save()
        {
            await LoadAsync(async cancellationToken =>
            {
                // Writes the same object the editors changed, together with the identifiers from
                // navigation.
                await _talvatroSettingsService.WriteUnitSettingsAsync(_jobAddressId, _bluetoothAddress, _qr, _settings, _manufacturerData, cancellationToken);
                ShowMessage(Shared.SuccessfullConfigured);
            });
        }

        /// <summary>
        /// One group per part of the settings the unit reported; every edit goes straight into
        /// the settings that Save writes.
        /// </summary>
        private void CreateGroups()
        {
            // Cleared so a refresh replaces the groups rather than adding a second set.
            Groups.Clear();
            var motor = _settings.MotorSettings;
            TalvatroSettingsSeekBarViewModel motorItem = null;
            // Built before the lock group so the lock-type switch can update it, but added to the
            // list after that group.
            if (motor != null)
            {
                // Slider steps are 100 ms: a latch holds 5000 ms plus the slider, a bolt the slider
                // alone; the clutch releases after 500 ms plus the slider.
                var isLatch = _settings.LockSettings?.LockType == LockType.LATCH;
                // Worked numbers: a latch hold of 6500 gives slider 15, a bolt hold of 1200 gives
                // 12 and a clutch time of 1300 gives 8. Integer division drops any remainder, so
                // 6550 also gives 15. A missing hold or clutch value starts the slider at 0.
                motorItem = new TalvatroSettingsSeekBarViewModel(Strings.LockSettings.Motor, Strings.LockSettings.HoldTime, Strings.LockSettings.ClutchReleaseTime,
                    isLatch ? (motor.LatchMotorHoldTime.GetValueOrDefault(5000) - 5000) / 100 : motor.BoltMotorHoldTime.GetValueOrDefault() / 100,
                    ((isLatch ? motor.LatchClutchReleaseTime : motor.BoltClutchReleaseTime).GetValueOrDefault(500) - 500) / 100,
                    value =>
                    {
                        // IsLatch is read at edit time, so after the lock type flips, the slider
                        // writes to the other lock type's field.
                        if (motorItem.IsLatch)
                            motor.LatchMotorHoldTime = 5000 + value * 100;
                        else
                            motor.BoltMotorHoldTime = value * 100;
                    },
                    value =>
                    {
                        // Both clutch fields share the 500 ms base; slider 8 writes 1300.
                        if (motorItem.IsLatch)
                            motor.LatchClutchReleaseTime = 500 + value * 100;
                        else
                            motor.BoltClutchReleaseTime = 500 + value * 100;
                    })
                {
                    // A missing lock type, or missing lock settings, counts as bolt here.
                    IsLatch = isLatch,
                    Presets = _presets?.ToList()
                };
            }

            if (_settings.LockSettings != null)
            {
                var lockSettings = _settings.LockSettings;
                Groups.Add(new TalvatroSettingsGroup(Strings.LockSettings.Lock)
                {
                    new TalvatroSettingsDoubleSwitch(Strings.LockSettings.Latch, Strings.LockSettings.Bolt, lockSettings.LockType == LockType.BOLT, value =>
                    {
                        // True selects bolt, matching the initial state, which is true only for
                        // BOLT.
                        lockSettings.LockType = value ? LockType.BOLT : LockType.LATCH;
                        if (motorItem != null)
                        {
                            motorItem.IsLatch = !value;
                            // HoldMaximum is reset to 0 each time the type flips.
                            motorItem.HoldMaximum = 0;
                        }
                    }),
                    new TalvatroSettingsDoubleSwitch(Strings.LockSettings.Clockwise, Strings.LockSettings.CounterClockwise, lockSettings.LockDirection == LockDirection.CCW,
                        value => lockSettings.LockDirection = value ? LockDirection.CCW : LockDirection.CW)
                });
            }

            // The motor group appears only when the unit reported motor settings.
            if (motorItem != null)
                Groups.Add(new TalvatroSettingsGroup(Strings.LockSettings.Motor) { motorItem });

            // Each remaining part gets a group only when the unit reported it, in the order
            // torque, buzzer, button.
            if (_settings.MotorTorqueSettings != null)
            {
                var torque = _settings.MotorTorqueSettings;
                Groups.Add(new TalvatroSettingsGroup(Strings.LockSettings.Torque)
                {
                    new TalvatroSettingsPercentageViewModel(Strings.LockSettings.Torque, torque.TorquePercentage, value => torque.TorquePercentage = value)
                });
            }

            if (_settings.BuzzerSettings != null)
            {
                var buzzer = _settings.BuzzerSettings;
                Groups.Add(new TalvatroSettingsGroup(Strings.LockSettings.Buzzer)
                {
                    new TalvatroSettingsSwitchViewModel(Strings.LockSettings.Buzzer, buzzer.BuzzerActiveType == BuzzerActiveType.ENABLED,
                        value => buzzer.BuzzerActiveType = value ? BuzzerActiveType.ENABLED : BuzzerActiveType.DISABLED),
                    new TalvatroSettingsPercentageViewModel(Strings.LockSettings.BuzzerVolume, buzzer.BuzzerVolume, value => buzzer.BuzzerVolume = value)
                });
            }

            if (_settings.ButtonSettings != null)
            {
                var button = _settings.ButtonSettings;
                Groups.Add(new TalvatroSettingsGroup(Strings.LockSettings.Button)
                {
                    new TalvatroSettingsSwitchViewModel(Strings.LockSettings.Button, button.ButtonActiveType == ButtonActiveType.ENABLED,
                        value => button.ButtonActiveType = value ? ButtonActiveType.ENABLED : ButtonActiveType.DISABLED),
                    new TalvatroSettingsLongViewModel(Strings.LockSettings.ButtonLockDelay, button.ButtonLockDelay, value => button.ButtonLockDelay = value)
                });
            }
            // Re-checks Save now that _settings is set.
            _saveCommand?.RaiseCanExecuteChanged();
        }
    }
}
