/*
 * Asks the installer to pick the picture of the unit's box, and lets the wizard continue only when
 * the chosen picture's group contains the unit's type. Navigation supplies job address, unit, key,
 * QR code and manufacturer data. The correct group is computed at that point, and every selection
 * is compared against it.
 */
using System;
using System.Linq;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using InstallApp.CoreNew.Helpers;
using InstallApp.CoreNew.Services;

namespace InstallApp.CoreNew.ViewModels.Wizard.BaseWizards
{
    public abstract class SelectBoxImageWizardViewModel : BaseWizardViewModel
    {

        private UnitGroupType? _correctUnitGroupType;


        protected SelectBoxImageWizardViewModel(ILogService logService, IDialogManager dialogManager) : base(logService, dialogManager)
        {
        }

        protected override Type ParameterType => typeof(Tuple<InstallJobAddress, Unit, UnitKey, string, byte[]>);

        private CoreCommand<string> _selectImageCommand;

        public CoreCommand<string> SelectImageCommand => _selectImageCommand ?? (_selectImageCommand = new CoreCommand<string>(SelectImage));

        protected override void OnNavigatedToAsync(object parameter)
        {
            base.OnNavigatedToAsync(parameter);

            if (parameter == null)
            {
                return;
            }

            var tuple = (Tuple<InstallJobAddress, Unit, UnitKey, string, byte[]>)parameter;

            JobAddress = tuple.Item1;
            Unit = tuple.Item2;
            Key = tuple.Item3;
            QrCode = tuple.Item4;
            ManufacturerData = tuple.Item5;

            // Takes the first group in UnitTypesGrouping whose type set contains the unit's type;
            // First throws if no group contains it. A null unit type leaves no correct group, so
            // no selection can match.
            _correctUnitGroupType = Unit.UnitType == null
                ? (UnitGroupType?)null
                : UnitTypesGrouping.UnitGroups.Keys.First(key =>
                    UnitTypesGrouping.UnitGroups[key].Contains(Unit.UnitType.Value));
        }

        private void SelectImage(string type)
        {
            // The command parameter is parsed case-insensitively as a group name, and an unknown
            // name makes Enum.Parse throw. A wrong pick shows a message and keeps the user on this
            // screen.
            var chosenGroup = (UnitGroupType)Enum.Parse(typeof(UnitGroupType), type, true);
            if (chosenGroup == _correctUnitGroupType)
            {
                Next();
                return;
            }

            DialogManager.ShowOkMessage(Strings.Wizard.UnitBoxShouldLookDifferently);
        }

        protected abstract void Next();
    }
}
