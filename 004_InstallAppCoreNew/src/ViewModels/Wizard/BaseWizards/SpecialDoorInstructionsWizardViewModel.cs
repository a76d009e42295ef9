/*
 * Shows the catalog of special door properties for an install address, with each property's
 * enabled state taken from the address's stored bit mask. The installer can preview a property's
 * instructions before the subclass's NextAsync continues the wizard. Navigation supplies job
 * address, unit, battery voltage and Bluetooth mode. The catalog is fetched first, then the
 * address mask is read and decoded into per-property flags. Any failure during this load leaves an
 * empty property list, and subclasses reach the services through protected fields.
 */
using System;
using System.Collections.Generic;
using GalsaNix.Services.DoorProperties;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using GalsaNix.Services.Server;
using InstallApp.CoreNew.Helpers;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.Messenger;
using InstallApp.CoreNew.Services.ToolBundles;

namespace InstallApp.CoreNew.ViewModels.Wizard.BaseWizards
{
    public abstract class SpecialDoorInstructionsWizardViewModel : BaseWizardViewModel
    {
        protected readonly INotificationsManager _notificationsManager;
        protected readonly IKeysService _keysService;
        protected readonly IDoorPropertiesService _doorPropertiesService;
        private CoreCommand _nextStepCommand;


        protected readonly IUnitsManager _unitsManager;
        protected readonly IToolBundlesService _toolBundlesService;


        /// <summary>
        /// Bound to the view; after a successful load, each item's ShouldBeEnabled reflects the
        /// address mask.
        /// </summary>
        private IEnumerable<DoorPropertyDetailed> _doorProperties;


        /// <summary>
        /// Bit n set means the property whose Bit is n is enabled.
        /// </summary>
        private long? _doorPropertiesMask;

        protected override Type ParameterType =>
            typeof(Tuple<InstallJobAddress, Unit, int, BtMode?>);


        private CoreCommand<DoorPropertyDetailed> _previewInstructionsAction;

        public CoreCommand<DoorPropertyDetailed> PreviewInstructionCommand => _previewInstructionsAction ?? (_previewInstructionsAction = new CoreCommand<DoorPropertyDetailed>(PreviewInstructionAction));

        private void PreviewInstructionAction(DoorPropertyDetailed obj)
        {
            DialogManager.ShowSpecialDoorInstructionPreviewAsync(obj);
        }

        protected abstract void NextAsync();

        protected SpecialDoorInstructionsWizardViewModel(ILogService logService, IDialogManager dialogManager, IToolBundlesService toolBundlesService, INotificationsManager notificationsManager, IKeysService keysService, IDoorPropertiesService doorPropertiesService, IUnitsManager unitsManager) : base(logService, dialogManager)
        {
            _toolBundlesService = toolBundlesService;
            _notificationsManager = notificationsManager;
            _keysService = keysService;
            _doorPropertiesService = doorPropertiesService;
            _unitsManager = unitsManager;
        }

        public CoreCommand NextStepCommand => _nextStepCommand ?? (_nextStepCommand = new CoreCommand(NextStep));


        public IEnumerable<DoorPropertyDetailed> DoorProperties
        {
            get => _doorProperties;
            set { _doorProperties = value; RaisePropertyChanged(nameof(DoorProperties)); }
        }


        public long? DoorPropertiesMask
        {
            get => _doorPropertiesMask;
            set { _doorPropertiesMask = value; RaisePropertyChanged(nameof(DoorPropertiesMask)); }
        }


        /// <summary>
        /// Both values come from the navigation tuple and can only be set inside this class, for
        /// use by later steps.
        /// </summary>
        public int BatteryVoltage { get; private set; }

        public BtMode? BtMode { get; private set; }

        private void NextStep()
        {
            // The command only calls the subclass's NextAsync; it does not await or check anything
            // itself.
            NextAsync();
        }


        protected override async void OnNavigatedToAsync(object parameter)
        {
            try
            {
                base.OnNavigatedToAsync(parameter);
                // A default token cannot be cancelled, so these loads run until they complete or
                // fail.
                var cancellationToken = new System.Threading.CancellationToken();
                // The catalog is fetched before the parameter check, so a null parameter still
                // costs one call but assigns nothing.
                var properties =
                    await _doorPropertiesService.GetDoorProperties(cancellationToken);

                if (parameter == null)
                {
                    return;
                }

                JobAddress = ((Tuple<InstallJobAddress, Unit, int, BtMode?>)parameter).Item1;
                Unit = ((Tuple<InstallJobAddress, Unit, int, BtMode?>)parameter).Item2;
                BatteryVoltage = ((Tuple<InstallJobAddress, Unit, int, BtMode?>)parameter).Item3;
                BtMode = ((Tuple<InstallJobAddress, Unit, int, BtMode?>)parameter).Item4;

                // Without a job address, the mask is not read and DoorProperties is not assigned.
                if (JobAddress != null)
                {
                    var doorPropertyMask =
                        await _doorPropertiesService.GetAddressDoorProperty(JobAddress.Address.Id,
                            cancellationToken);
                    // The stored mask arrives as a string and is parsed to long. A non-numeric
                    // value throws and ends in the empty-list path below.
                    DoorPropertiesMask = long.Parse(doorPropertyMask);
                    foreach (var property in properties)
                    {
                        // A property is enabled when its bit is set in the mask. Example: mask 5
                        // (binary 101) enables the properties with Bit 0 and Bit 2, while a
                        // property with Bit 1 stays disabled.
                        property.ShouldBeEnabled = (((DoorPropertiesMask) & 1 << property.Bit) != 0);
                    }

                    DoorProperties = properties;
                }
            }
            catch (Exception e)
            {
                // Only server errors show their message. Every failure replaces the list with an
                // empty one, so the view shows no properties.
                if (e is ServerException)
                {
                    DialogManager.ShowOkMessage(e.Message);
                }

                DoorProperties = new List<DoorPropertyDetailed>();
            }
        }
    }
}
