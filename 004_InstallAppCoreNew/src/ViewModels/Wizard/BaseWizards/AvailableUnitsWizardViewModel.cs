/*
 * Scans for nearby units over Bluetooth and lists each address once. Each list item checks in the
 * background whether its unit can be mounted at the job's address, and the user then picks a unit
 * or scans a QR code. Showing the step starts a scan, and hiding it cancels the scan and every
 * item's check and detaches the handlers. Discovery events are queued onto the synchronization
 * context captured in the constructor, and there each new address becomes a list item. When an
 * item's check marks it selectable, UnitLoaded moves it up behind the other selectable items. A
 * chosen unit or a scanned code is handed to abstract members.
 */
using System.Collections.ObjectModel;
using MvvmCross.Platform;

namespace InstallApp.CoreNew.ViewModels.Wizard.BaseWizards
{
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using GalsaNix.TalvatroUnitProtocol.Services;
    using GalsaNix.TalvatroUnitProtocol.Services.DiscoveryService;
    using GalsaNix.Services.Server;
    using GalsaNix.Utils;

    using InstallApp.CoreNew.Services;
    using InstallApp.CoreNew.Services.QR;
    using InstallApp.CoreNew.Strings;
    
    using ObjectModel = System.Collections.ObjectModel;

    public abstract class AvailableUnitsWizardViewModel : BaseWizardViewModel
    {
        private readonly GalsaNix.Services.Context.IAppContext _appContext;

        private readonly ITalvatroUnitDiscoveryService _talvatroUnitDiscoveryService;

        private readonly IQRScanner _qrScanner;

        /// <summary>
        /// FromCurrentSynchronizationContext throws if the constructor runs where there is no
        /// current synchronization context. The captured context is where discovery results are
        /// added to the list.
        /// </summary>
        private readonly TaskScheduler _taskScheduler;

        private readonly IUnitsManager _unitsManager;

        /// <summary>
        /// The list the screen binds to. Each change to it here is made under a lock on the
        /// collection itself.
        /// </summary>
        public ObservableCollection<UnitInSearchListViewModel> DiscoveredUnits { get; } =
            new ObjectModel.ObservableCollection<UnitInSearchListViewModel>();

        private CoreCommand<UnitInSearchListViewModel> _selectUnitCommand;

        private CoreCommand _startScanCommand;

        private CoreCommand _stopScanCommand;

        private CoreCommand _scanQrCommand;

        protected AvailableUnitsWizardViewModel(GalsaNix.Services.Logs.ILogService logService, IDialogManager dialogManager, GalsaNix.Services.Context.IAppContext appContext, IUnitsManager unitsManager, ITalvatroUnitDiscoveryService talvatroUnitDiscoveryService, IQRScanner qrScanner) : base(logService, dialogManager)
        {
            _appContext = appContext;
            _unitsManager = unitsManager;
            _talvatroUnitDiscoveryService = talvatroUnitDiscoveryService;
            _qrScanner = qrScanner;
            _taskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
        }

        protected override Type ParameterType => typeof(InstallJobAddress);

        public CoreCommand StartScanCommand => _startScanCommand ?? (_startScanCommand = new CoreCommand(StartScan));

        public CoreCommand StopScanCommand => _stopScanCommand ?? (_stopScanCommand = new CoreCommand(StopScan));

        public CoreCommand ScanQrCommand => _scanQrCommand ?? (_scanQrCommand = new CoreCommand(ScanQr));

        private async void ScanQr()
        {
            var qrCode = await _qrScanner.ScanAsync(CancellationToken.None);
            // A null or empty scan result is ignored, and QrScanned is not called.
            if (string.IsNullOrEmpty(qrCode))
            {
                return;
            }
            QrScanned(qrCode);
        }

        protected abstract void SelectUnit(GalsaNix.Services.Models.Unit unit, byte[] manufacturerData);

        protected abstract void QrScanned(string qrCode);

        public CoreCommand<UnitInSearchListViewModel> SelectUnitCommand => _selectUnitCommand ?? (_selectUnitCommand = new CoreCommand<UnitInSearchListViewModel>(SelectUnit));

        protected override void OnNavigatedToAsync(object parameter)
        {
            base.OnNavigatedToAsync(parameter);
            // The "as" cast leaves JobAddress null for a parameter of any other type.
            JobAddress = parameter as InstallJobAddress;
        }

        private async void StartScan()
        {
            // StopScan removes this handler. It is also removed first here, so repeated StartScan
            // calls never add another copy.
            _talvatroUnitDiscoveryService.TalvatroUnitDiscovered -= TalvatroUnitDiscoveryService_TalvatroUnitDiscovered;
            _talvatroUnitDiscoveryService.TalvatroUnitDiscovered += TalvatroUnitDiscoveryService_TalvatroUnitDiscovered;

            // Handlers are detached before the list is cleared, so that checks on the old items
            // that finish later cannot reorder the new list.
            lock (DiscoveredUnits)
            {
                foreach (var unit in DiscoveredUnits)
                {
                    unit.UnitLoaded -= UnitLoaded;
                }

                DiscoveredUnits.Clear();
            }

            // The two scans run one after the other, not in parallel, with the token that
            // LoadAsync supplies. The LE pass takes a fixed 5000 as its first argument, while the
            // classic pass takes its value from the mobile config. When both modes are supported,
            // the total time is the sum of the two.
            await LoadAsync(async cancellationToken =>
            {
                if (_talvatroUnitDiscoveryService.SupportsLEMode)
                {
                    await
                        _talvatroUnitDiscoveryService.GetNearbyTalvatroUnitsAddressesAsync(5000,
                            BluetoothProtocolType.LE, cancellationToken);
                }

                if (_talvatroUnitDiscoveryService.SupportsClassicMode)
                {
                    await
                        _talvatroUnitDiscoveryService.GetNearbyTalvatroUnitsAddressesAsync(_appContext.MobileConfig.ScanTime,
                            BluetoothProtocolType.Classic, cancellationToken);
                }
            });
        }

        public override void OnShownAsync()
        {
            base.OnShownAsync();

            // Each showing restarts from an empty list.
            StartScan();
        }

        public override void OnHidden()
        {
            StopEverything();

            base.OnHidden();
        }

        private void StopEverything()
        {
            StopScan();

            lock (DiscoveredUnits)
            {
                foreach (var unit in DiscoveredUnits)
                {
                    // Cancels the item's token so that its pending check can stop. The handler is
                    // also detached, so a check that still completes does not reorder the list.
                    unit.StopDetailsLoading();
                    unit.UnitLoaded -= UnitLoaded;
                }
            }
        }

        private async void TalvatroUnitDiscoveryService_TalvatroUnitDiscovered(object sender, TalvatroUnitDiscoveredEventArgs e)
        {
            // The event can arrive on any thread. The work is queued to _taskScheduler so that the
            // collection is changed on the captured context.
            await
                Task.Factory.StartNew(() =>
                {
                    lock (DiscoveredUnits)
                    {
                        // Duplicates are matched by numeric address, so a unit reported
                        // repeatedly, or by both the LE and classic scans, appears only once.
                        if (
                            DiscoveredUnits.Any(
                                unit => unit.BluetoothAddressLong == e.DiscoveredUnit.BluetoothAddress))
                        {
                            return;
                        }

                        // Constructing the item starts its server status check straight away.
                        var discoveredUnit = new UnitInSearchListViewModel(_unitsManager, DialogManager,
                            e.DiscoveredUnit.BluetoothAddress.ToStringBluetoothAddress(), JobAddress.Id,
                            e.DiscoveredUnit.ManufacturerData);
                        discoveredUnit.UnitLoaded += UnitLoaded;
                        DiscoveredUnits.Add(discoveredUnit);
                    }
                }, CancellationToken.None, TaskCreationOptions.None, _taskScheduler);
        }

        private void StopScan()
        {
            CancelLoading();
            _talvatroUnitDiscoveryService.TalvatroUnitDiscovered -= TalvatroUnitDiscoveryService_TalvatroUnitDiscovered;
        }

        private void SelectUnit(UnitInSearchListViewModel unitViewModel)
        {
            // Taps on items whose check failed or has not finished yet are ignored.
            if (!unitViewModel.IsSelectable)
            {
                return;
            }

            // Scanning and all item checks are stopped before the unit is handed to the subclass.
            StopEverything();
            SelectUnit(unitViewModel.Unit, unitViewModel.ManufacturerData);
        }

        /// <summary>
        /// Moves a newly selectable item to just after the last other selectable item, or to index
        /// 0 if there is none. For example, in [A (selectable), B, C, D], when D becomes
        /// selectable, A is at index 0, so Move(3, 1) gives [A, D, B, C]. New items are appended as
        /// unselectable and every item that becomes selectable is moved here, so selectable items
        /// stay ahead of the rest in the order their checks finished.
        /// </summary>
        private void UnitLoaded(object sender, EventArgs e)
        {
            var unitViewModel = sender as UnitInSearchListViewModel;
            if (unitViewModel == null)
            {
                return;
            }
            if (!unitViewModel.IsSelectable)
            {
                return;
            }
            lock (DiscoveredUnits)
            {
                var unitViewModelIndex = DiscoveredUnits.IndexOf(unitViewModel);
                var lastSelectableUnit =
                    DiscoveredUnits.LastOrDefault(
                        unit => unit != unitViewModel && unit.IsSelectable);

                int newViewModelIndex = 0;
                if (lastSelectableUnit != null)
                {
                    newViewModelIndex = DiscoveredUnits.IndexOf(lastSelectableUnit) + 1;
                }

                DiscoveredUnits.Move(unitViewModelIndex, newViewModelIndex);
            }
        }

        /// <summary>
        /// One discovered address, the result of its mount check and the text shown under it.
        /// </summary>
        public class UnitInSearchListViewModel : BaseBaseViewModel
        {
            private readonly int _addressId;

            private readonly IUnitsManager _unitsManager;

            private readonly IDialogManager _dialogManager;

            /// <summary>
            /// Each item has one source, cancelled by StopDetailsLoading. It is never replaced, so
            /// once cancelled the item does not check again.
            /// </summary>
            private readonly CancellationTokenSource _loadDetailsTaskCts = new CancellationTokenSource();

            private bool _isSelectable;

            private string _secondLineText;

            public UnitInSearchListViewModel(IUnitsManager unitsManager, IDialogManager dialogManager, string bluetoothAddress, int addressId, byte[] manufacturerData)
            {
                _unitsManager = unitsManager;
                _dialogManager = dialogManager;
                _addressId = addressId;
                ManufacturerData = manufacturerData;
                BluetoothAddress = bluetoothAddress;
                // This numeric form is what the discovery handler compares to skip duplicates.
                BluetoothAddressLong = bluetoothAddress.ToLongBluetoothAddress();

                // LoadUnitStatus is async void, so the constructor returns before the check
                // finishes.
                LoadUnitStatus();
            }

            public byte[] ManufacturerData { get; }

            public GalsaNix.Services.Models.Unit Unit { get; private set; }

            public ulong BluetoothAddressLong { get; }

            public string BluetoothAddress { get; }

            public string SecondLineText
            {
                get { return _secondLineText; }
                private set
                {
                    _secondLineText = value;
                    RaisePropertyChanged(() => SecondLineText);
                }
            }

            public bool IsSelectable
            {
                get { return _isSelectable; }
                set
                {
                    _isSelectable = value;
                    RaisePropertyChanged(() => IsSelectable);
                }
            }

            private async void LoadUnitStatus()
            {
                try
                {
                    Unit =
                        await
                            _unitsManager.CheckUnitToBeMountedAsync(_loadDetailsTaskCts.Token, BluetoothAddress, _addressId);
                    // An Id means the unit passed the check, and a UnitType means it is supported.
                    // An item is selectable only if both are present. The text shows "unavailable"
                    // first, then "not supported", and otherwise the type name.
                    var unitIsOk = Unit.Id.HasValue;
                    var unitIsSupported = Unit.UnitType.HasValue;
                    if (!unitIsOk)
                    {
                        SecondLineText = Shared.Unavailable;
                    }
                    else if (!unitIsSupported)
                    {
                        SecondLineText = Shared.UnitTypeNotSupported;
                    }
                    else
                    {
                        SecondLineText = Unit.UnitType.ToString();
                    }

                    IsSelectable = unitIsOk && unitIsSupported;
                    // UnitLoaded is raised only after a check that completed. On every exception
                    // path the item stays unselectable and raises no event.
                    OnUnitLoaded();
                }
                catch (UnavailableOfflineException)
                {
                    // When offline, the item only shows the offline text and stays unselectable.
                    SecondLineText = Shared.UnavailableInOffline;
                }
                catch (OperationCanceledException)
                {
                }
                catch (ServerException ex)
                {
                    // A server error opens a dialog only when it carries a message. The item keeps
                    // its second line empty either way.
                    if (!string.IsNullOrEmpty(ex.Message))
                    {
                        _dialogManager.ShowOkMessage(ex.Message);
                    }
                }
                catch (Exception)
                {
                }
            }

            public void StopDetailsLoading()
            {
                _loadDetailsTaskCts.Cancel();
            }

            public event EventHandler UnitLoaded;

            private void OnUnitLoaded()
            {
                UnitLoaded?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
