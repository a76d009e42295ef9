/*
 * Base for a lock step that offers two choices: keep the lock's current settings or configure it.
 * The step receives a five-part tuple on navigation and spreads it over the shared wizard
 * properties. Keeping settings hands control to the subclass's Next, while configuring opens the
 * lock settings screen with the QR code, manufacturer data, job id and Bluetooth address.
 */
using System;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Logs;
using InstallApp.CoreNew.Services;
using GalsaNix.Services.Models;
using InstallApp.CoreNew.ViewModels.TestLock;

namespace InstallApp.CoreNew.ViewModels.Wizard.BaseWizards
{
    public abstract class ConfigureLockWizardViewModel : BaseWizardViewModel
    {
        private CoreCommand _keepCurrentSettingsCommand;
        private CoreCommand _configureCommand;

        protected ConfigureLockWizardViewModel(ILogService logService, IDialogManager dialogManager) : base(logService, dialogManager)
        {
        }

        protected override Type ParameterType => typeof(Tuple<InstallJobAddress, Unit, UnitKey, string, byte[]>);

        protected abstract void Next();

        public CoreCommand KeepCurrentSettingsCommand
            => _keepCurrentSettingsCommand ?? (_keepCurrentSettingsCommand = new CoreCommand(Next));

        public CoreCommand ConfigureCommand => _configureCommand ?? (_configureCommand = new CoreCommand(Configure));

        private void Configure()
        {
            // JobAddress must already be set from the navigation parameter; if it is null, reading
            // Id throws.
            NavigateTo<LockSettingsViewModel>(Tuple.Create(QrCode, ManufacturerData, JobAddress.Id, BluetoothAddress));
        }

        protected override void OnNavigatedToAsync(object parameter)
        {
            base.OnNavigatedToAsync(parameter);
            if (parameter != null)
            {
                // A direct cast, so a parameter of any other type throws InvalidCastException; a
                // null parameter leaves every property as it was.
                var @params = (Tuple<InstallJobAddress, Unit, UnitKey, string, byte[]>) parameter;
                JobAddress = @params.Item1;
                Unit = @params.Item2;
                Key = @params.Item3;
                QrCode = @params.Item4;
                ManufacturerData = @params.Item5;
            }
        }
    }
}
