/*
 * Settings list items are built here, each holding a value, a display representation and a
 * callback that receives edits. The generic base keeps the constructor value in Value and the
 * edited one in NewValue; setting NewValue raises change notification and then calls the callback.
 * The seek bar item keeps two slider values, motor hold and clutch release, and converts them to
 * and from the millisecond times stored in unit presets. Moving a slider runs CheckPresets, which
 * selects the matching preset or the Custom entry. Choosing a preset writes the slider values back
 * and calls both callbacks.
 */
using GalsaNix.Services.Models;
using InstallApp.CoreNew.Strings;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Input;

namespace InstallApp.CoreNew.ViewModels.TestLock {

    using LockSettings = InstallApp.CoreNew.Strings.LockSettings;

    /// <summary>
    /// ViewModel для настроек
    /// </summary>
    /// <typeparam name="T">Типа данных во ViewModel</typeparam>
    public abstract class TalvatroSettingsItemViewModel<T> : TalvatroSettingsItemViewModel {
        /// <summary>
        /// Starts equal to Value. Value never changes afterwards, while this field follows edits.
        /// </summary>
        private T _newValue;
        protected TalvatroSettingsItemViewModel(T value, TalvatroSettingsItemRepresentation itemRepresentation, Action<T> setValue) : base(itemRepresentation) {
            Value = value;
            SetValue = setValue;
            _newValue = value;
        }
        public T Value { get; }

        public T NewValue {
            get { return _newValue; }
            set {
                _newValue = value;
                // Bindings are notified before the callback runs. A null SetValue leaves the edit
                // in the view model only.
                RaisePropertyChanged(() => NewValue);
                SetValue?.Invoke(value);
            }
        }
        protected Action<T> SetValue { get; }
    }

    /// <summary>
    /// ViewModel для настроек с title.
    /// </summary>
    /// <typeparam name="T">Типа данных</typeparam>
    public abstract class TalvatroSettingsSingleTitleItemViewModel<T> : TalvatroSettingsItemViewModel<T> {
        protected TalvatroSettingsSingleTitleItemViewModel(string title, T value, TalvatroSettingsItemRepresentation itemRepresentation, Action<T> setValue) : base(value, itemRepresentation, setValue) {
            Title = title;
        }
        public string Title { get; set; }
    }

    /// <summary>
    /// Пункт меню с флажком для включения или выключения настройки.
    /// </summary>
    public class TalvatroSettingsCheckboxViewModel : TalvatroSettingsSingleTitleItemViewModel<bool> {
        public TalvatroSettingsCheckboxViewModel(string title, bool value, Action<bool> setValue) : base(title, value, TalvatroSettingsItemRepresentation.Checkbox, setValue) { }
    }

    /// <summary>
    /// Пункт меню для количества секунд удержания замка
    /// </summary>
    public class TalvatroSettingsSeekBarViewModel : TalvatroSettingsSingleTitleItemViewModel<int> {
        /// <summary>
        /// The base receives value, so Value and NewValue hold the initial motor value. The clutch
        /// value value2 goes only to _newValueClutch.
        /// </summary>
        public TalvatroSettingsSeekBarViewModel(string title,
            string subTitle,
            string subTitle2,
            int value,
            int value2,
            Action<int> setValue,
            Action<int> setValue2) : base(title, value, TalvatroSettingsItemRepresentation.SeekBar, setValue) {
            SetValue2 = setValue2;
            SubTitle = subTitle;
            SubTitle2 = subTitle2;
            // The backing fields are assigned directly so that construction does not run
            // CheckPresets or the callbacks.
            _newValueMotor = value;
            _newValueClutch = value2;
        }


        private bool _visibility;

        private bool _isLatch;
        /// <summary>
        /// Режим защёлки (иначе ригель).
        /// </summary>
        public bool IsLatch {
            get { return _isLatch; }
            set {
                _isLatch = value;
                RaisePropertyChanged(() => IsLatch);
            }
        }

        /// <summary>
        /// Как долго держать мотор в активном состоянии.
        /// </summary>
        private int _newValueMotor = 0;
        public int NewValueMotor {
            get { return _newValueMotor; }
            set {
                _newValueMotor = value;
                RaisePropertyChanged(() => NewValueMotor);
                // If a preset matches, this selects it. SelectedItem then computes the same slider
                // values again and calls both callbacks, so SetValue can run twice for one edit.
                CheckPresets();
                SetValue?.Invoke(value);
            }
        }

        /// <summary>
        /// Время отпускания сцепления.
        /// </summary>
        private int _newValueClutch = 0;
        public int NewValueClutch {
            get { return _newValueClutch; }
            set {
                _newValueClutch = value;
                RaisePropertyChanged(() => NewValueClutch);
                // Runs the same preset matching as the motor setter, then hands the value to the
                // second callback.
                CheckPresets();
                SetValue2?.Invoke(value);
            }
        }

        /// <summary>
        /// Верхняя граница для прогресса удержания.
        /// </summary>
        public int HoldMaximum {
            get {
                // Both limits reach the same stored time: latch 600 gives 600*100+5000 = 65000,
                // and bolt 650 gives 650*100 = 65000.
                return IsLatch ? 600 : 650;
            }
            set {
                // The assigned value is discarded. Any assignment only makes bindings read the
                // getter again.
                RaisePropertyChanged(() => HoldMaximum);
            }
        }

        /// <summary>
        /// Верхняя граница для прогресса
        /// </summary>
        public int ReleaseMaximum {
            get {
                // Slider value 10 stores a clutch release time of 10*100+500 = 1500.
                return 10;
            }
        }

        private UnitSettingsPreset _selecteditem = null;
        /// <summary>
        /// Выбранное пользователем значение.
        /// </summary>
        public UnitSettingsPreset SelectedItem {
            get { return _selecteditem; }
            set {
                _selecteditem = value;
                // Null or the Custom entry is stored and notified without changing the sliders.
                if (value != null && !value.Equals(Custom)) {
                    // Изменить мотор и прочее.
                    if (IsLatch) {
                        // Example: LatchMotorHoldTime 10000 gives (10000-5000)/100 = 50. A missing
                        // time becomes 0, which gives -50.
                        _newValueMotor = (value.Settings.MotorSettings.LatchMotorHoldTime.GetValueOrDefault() - 5000) / 100;
                        // Example: a release time of 1100 gives (1100-500)/100 = 6. Integer
                        // division truncates, so 1150 also gives 6.
                        _newValueClutch = (value.Settings.MotorSettings.LatchClutchReleaseTime.GetValueOrDefault() - 500) / 100;
                        SetValue?.Invoke(_newValueMotor);
                        SetValue2?.Invoke(_newValueClutch);
                    } else {
                        // Bolt hold times have no 5000 offset. Example: 5000 gives 50.
                        _newValueMotor = value.Settings.MotorSettings.BoltMotorHoldTime.GetValueOrDefault() / 100;
                        _newValueClutch = (value.Settings.MotorSettings.BoltClutchReleaseTime.GetValueOrDefault() - 500) / 100;
                        SetValue?.Invoke(_newValueMotor);
                        SetValue2?.Invoke(_newValueClutch);
                    }
                    // The fields were written directly so that CheckPresets is not re-entered,
                    // which is why notification is raised by hand here.
                    RaisePropertyChanged(() => NewValueMotor);
                    RaisePropertyChanged(() => NewValueClutch);
                }
                RaisePropertyChanged(() => SelectedItem);
            }
        }
        protected Action<int> SetValue2 { get; }
        public string SubTitle { get; set; }
        public string SubTitle2 { get; set; }

        public string this[string index] {
            get {
                // Looks up a localized string by key. ResourceManager.GetString returns null for
                // an unknown key.
                return LockSettings.ResourceManager.GetString(index);
            }
        }

        public ICommand Preset1Command {
            get {
                // Each command is created once on first access and then reused.
                return _preset1Command ?? (_preset1Command = new CoreCommand(Preset1));
            }
        }
        private CoreCommand _preset1Command;
        public ICommand Preset2Command {
            get {
                return _preset2Command ?? (_preset2Command = new CoreCommand(Preset2));
            }
        }
        private CoreCommand _preset2Command;
        public ICommand DefaultCommand {
            get {
                return _defaultCommand ?? (_defaultCommand = new CoreCommand(Default));
            }
        }
        private CoreCommand _defaultCommand;

        protected void Preset1() {
            // Each assignment runs CheckPresets on its own, so a preset can be matched briefly
            // between the two steps. In latch mode 50 and 6 correspond to hold 10000 and release
            // 1100.
            NewValueMotor = 50;
            NewValueClutch = 6;
        }
        protected void Preset2() {
            NewValueMotor = 0;
            NewValueClutch = 5;
        }
        protected void Default() {
            // Latch 0 and 3 store hold 5000 and release 800. Bolt 0 and 0 store hold 0 and release
            // 500.
            if (IsLatch) {
                NewValueMotor = 0;
                NewValueClutch = 3;
            } else {
                NewValueMotor = 0;
                NewValueClutch = 0;
            }
        }

        public bool SeekBarVisibility {
            get { return true; }
            set {
                _visibility = value;
                RaisePropertyChanged(() => SeekBarVisibility);
            }
        }

        public bool SpinnerVisibility {
            // Presets is never null. It is non-empty exactly when a preset list has been assigned,
            // because Custom is added then, even if that list is empty.
            get { return Presets?.Count > 0; }
        }

        private List<UnitSettingsPreset> _presets;

        /// <summary>
        /// Список заготовленных наборов.
        /// </summary>
        public List<UnitSettingsPreset> Presets {
            get {
                // A new list is built on every read. Custom comes first, followed by the presets
                // that fit the current mode.
                var items = new List<UnitSettingsPreset>();
                if (_presets != null) {
                    items.Add(Custom);
                    foreach (var preset in _presets) {
                        // Presets for the other mode are left out, so switching IsLatch changes
                        // the list on the next read.
                        if (IsLatch && preset.isForLatch()) {
                            items.Add(preset);
                        } else if (!IsLatch && preset.isForBolt()) {
                            items.Add(preset);
                        }
                    }
                }
                return items;
            }
            set {
                _presets = value;
            }
        }

        private UnitSettingsPreset _custom;
        /// <summary>
        /// Пользовательские настройки.
        /// </summary>
        private UnitSettingsPreset Custom {
            get {
                // Created once and then cached, so the same Custom instance appears in every
                // rebuilt Presets list.
                if (_custom == null) {
                    _custom = new UnitSettingsPreset();
                    _custom.DisplayName = LockSettings.ResourceManager.GetString("Custom");
                }
                return _custom;
            }
        }

        private void CheckPresets() {
            int index = 0;
            bool found = false;
            // Presets is rebuilt on every access inside this loop. found is reassigned on each
            // iteration, so only the current preset decides the break.
            for (int i = 0; i < Presets.Count; i++) {
                if (!Presets[i].Equals(Custom)) {
                    var settings = Presets[i].Settings;
                    if (IsLatch) {
                        // Slider values are converted back to stored times. Example: motor 50 and
                        // clutch 6 match hold 10000 and release 1100. A preset with a null time
                        // never matches.
                        found = settings.MotorSettings.LatchMotorHoldTime == NewValueMotor * 100 + 5000 && settings.MotorSettings.LatchClutchReleaseTime == NewValueClutch * 100 + 500;
                    } else {
                        found = settings.MotorSettings.BoltMotorHoldTime == NewValueMotor * 100 && settings.MotorSettings.BoltClutchReleaseTime == NewValueClutch * 100 + 500;
                    }
                    if (found) {
                        index = i;
                        break;
                    }
                }
            }
            // When nothing matches, index stays 0, which is the Custom entry. An empty list means
            // no preset list was assigned, so nothing is selected.
            if (Presets.Count > index) {
                SelectedItem = Presets[index];
            }
        }

    }

    /// <summary>
    /// ViewModel для меню с метками Вкл/Выкл.
    /// </summary>
    public class TalvatroSettingsSwitchViewModel : TalvatroSettingsSingleTitleItemViewModel<bool> {
        public TalvatroSettingsSwitchViewModel(string title, bool value, Action<bool> setValue) : base(title, value, TalvatroSettingsItemRepresentation.Switch, setValue) { }
    }

    /// <summary>
    /// ViewModel для меню без каких либо индикаторов.
    /// </summary>
    public class TalvatroSettingsIntViewModel : TalvatroSettingsSingleTitleItemViewModel<int> {
        public TalvatroSettingsIntViewModel(string title, int value, Action<int> setValue) : base(title, value, TalvatroSettingsItemRepresentation.IntString, setValue) { }
    }

    public class TalvatroSettingsLongViewModel : TalvatroSettingsSingleTitleItemViewModel<long> {
        public TalvatroSettingsLongViewModel(string title, long value, Action<long> setValue) : base(title, value, TalvatroSettingsItemRepresentation.LongString, setValue) { }
    }

    /// <summary>
    /// ViewModel для меню с указанием процентов
    /// </summary>
    public class TalvatroSettingsPercentageViewModel : TalvatroSettingsSingleTitleItemViewModel<int> {
        public TalvatroSettingsPercentageViewModel(string title, int value, Action<int> setValue) : base(title, value, TalvatroSettingsItemRepresentation.Percentage, setValue) { }
    }

    /// <summary>
    /// ViewModel для пунктов меню с двумя метками.
    /// </summary>
    public class TalvatroSettingsDoubleSwitch : TalvatroSettingsItemViewModel<bool> {
        /// <summary>
        /// Uses the DoubleSwitch representation and has no title, only the two side labels.
        /// </summary>
        public TalvatroSettingsDoubleSwitch(string leftTitle, string rightTitle, bool value, Action<bool> setValue) : base(value, TalvatroSettingsItemRepresentation.DoubleSwitch, setValue) {
            LeftTitle = leftTitle;
            RightTitle = rightTitle;
        }
        /// <summary>
        /// Lets subclasses choose another representation while reusing the label handling.
        /// </summary>
        public TalvatroSettingsDoubleSwitch(string leftTitle, string rightTitle, bool value, TalvatroSettingsItemRepresentation type, Action<bool> setValue) : base(value, type, setValue) {
            LeftTitle = leftTitle;
            RightTitle = rightTitle;
        }

        public string LeftTitle { get; }
        public string RightTitle { get; }
    }

    /// <summary>
    /// ViewModel пунктов меню с двумя метками и подсказкой.
    /// </summary>
    public class TalvatroSettingsHintDoubleSwitch : TalvatroSettingsDoubleSwitch {
        /// <summary>
        /// Always uses the DoubleSwitchHint representation and adds a hint text.
        /// </summary>
        public TalvatroSettingsHintDoubleSwitch(string leftTitle, string rightTitle, string hint, bool value, Action<bool> setValue) : base(leftTitle, rightTitle, value, TalvatroSettingsItemRepresentation.DoubleSwitchHint, setValue) {
            Hint = hint;
        }
        public string Hint { get; }
    }
}
