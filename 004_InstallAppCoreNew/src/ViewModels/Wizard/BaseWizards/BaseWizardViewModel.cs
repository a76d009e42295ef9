/*
 * Holds the state every wizard step shares: the job address, the unit, its key, the QR code and
 * the manufacturer data that steps pass to each other while navigating. Subclasses fill these
 * through the protected setters or the public ones, and the setters raise change notifications so
 * the views follow. The back command simply closes the current step.
 */
using System.Resources;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using InstallApp.CoreNew.Services;

namespace InstallApp.CoreNew.ViewModels.Wizard.BaseWizards
{
    public class BaseWizardViewModel : BaseViewModel
    {
        private CoreCommand _backCommand;
        private InstallJobAddress _jobAddress;
        private UnitKey _key;
        private Unit _unit;

        public BaseWizardViewModel(ILogService logService, IDialogManager dialogManager)
            : base(logService, dialogManager)
        {
        }

        protected override ResourceManager ResourceManager => Strings.Wizard.ResourceManager;

        /// <summary>
        /// The unit's own address wins, upper-cased; only when the unit or its address is null does
        /// it fall back to the unit reached through the job address.
        /// </summary>
        public string BluetoothAddress
            => Unit?.BluetoothAddress?.ToUpper() ?? JobAddress?.Address?.Unit?.BluetoothAddress?.ToUpper();

        public virtual bool ShouldStayAfterNavigatedFrom => true;

        public virtual bool HasBackStack => true;

        public virtual InstallJobAddress JobAddress
        {
            get { return _jobAddress; }
            protected set
            {
                _jobAddress = value;
                RaisePropertyChanged(nameof(JobAddress));
                // BluetoothAddress is derived partly from JobAddress, so it is re-announced here
                // for the views to refresh it.
                RaisePropertyChanged(() => BluetoothAddress);
            }
        }

        public byte[] ManufacturerData { get; set; }

        public string QrCode { get; set; }

        public Unit Unit
        {
            get { return _unit; }
            protected set
            {
                _unit = value;
                RaisePropertyChanged(nameof(Unit));
            }
        }

        public CoreCommand BackCommand => _backCommand ?? (_backCommand = new CoreCommand(Back));

        public UnitKey Key
        {
            get { return _key; }
            set
            {
                _key = value;
                RaisePropertyChanged(nameof(Key));
            }
        }

        /// <summary>
        /// Closing this view model is the only thing the back button does; subclasses change
        /// back-stack behaviour through HasBackStack rather than here.
        /// </summary>
        private void Back()
        {
            Close(this);
        }
    }
}
