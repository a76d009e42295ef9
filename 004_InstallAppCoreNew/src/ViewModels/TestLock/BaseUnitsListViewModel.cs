/*
 * Base for a screen that lists nearby units found by a live Bluetooth scan, optionally split into
 * Classic and LE tabs. Showing the screen selects the recommended tab, which clears the list and
 * starts a scan. The IsScanning setter owns the scan's lifetime. Setting it true creates a
 * cancellation source, subscribes to the discovery event and starts the service's scan; setting it
 * false cancels and unsubscribes. Each discovery is passed on the UI thread to the derived class's
 * OnUnitDiscovered, and choosing an item is handed to its SelectUnit.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using InstallApp.CoreNew.Services;
using GalsaNix.TalvatroUnitProtocol.Services;
using GalsaNix.TalvatroUnitProtocol.Services.DiscoveryService;
using GalsaNix.Services.Logs;
using GalsaNix.Services.UiThread;

namespace InstallApp.CoreNew.ViewModels.TestLock
{
    public abstract class BaseUnitsListViewModel : BaseFullScreenViewModel
    {
        /// <summary>
        /// Tab positions used by SelectedTabIndex and ProtocolType: 0 is Classic and 1 is LE.
        /// </summary>
        public const int ClassicTabIndex = 0;
        public const int LeTabIndex = 1;
        
        private readonly ITalvatroUnitDiscoveryService _talvatroUnitDiscoveryService;
        protected readonly IUiThreadProvider UiThreadProvider;
        /// <summary>
        /// Guards Units while StartScan clears it; it is protected so derived classes can take the
        /// same lock when they add items.
        /// </summary>
        protected readonly object LockObject = new object();
        
        private ObservableCollection<UnitItemViewModel> _units = new ObservableCollection<UnitItemViewModel>();
        private bool _isScanning;
        /// <summary>
        /// Created anew each time scanning starts and cancelled when IsScanning becomes false.
        /// </summary>
        private CancellationTokenSource _scanningCts;
        /// <summary>
        /// Null until a tab is chosen; ProtocolType treats null like the Classic tab.
        /// </summary>
        private int? _selectedTabIndex;
        private CoreCommand<int> _selectTabCommand;
        private CoreCommand<UnitItemViewModel> _selectUnitCommand;
        private CoreCommand _stopScanCommand;
        private CoreCommand _startScanCommand;

        protected BaseUnitsListViewModel(ILogService logService, IDialogManager dialogManager, IUiThreadProvider uiThreadProvider, ITalvatroUnitDiscoveryService talvatroUnitDiscoveryService) : base(logService, dialogManager)
        {
            UiThreadProvider = uiThreadProvider;
            _talvatroUnitDiscoveryService = talvatroUnitDiscoveryService;
        }

        public int? SelectedTabIndex
        {
            get
            {
                return _selectedTabIndex;
            }
            set
            {
                _selectedTabIndex = value;
                RaisePropertyChanged(() => SelectedTabIndex);
            }
        }

        public ObservableCollection<UnitItemViewModel> Units
        {
            get
            {
                return _units;
            }
            set
            {
                _units = value;
                RaisePropertyChanged(() => Units);
            }
        }

        public bool HasTabs
        {
            get
            {
                // Tabs appear only when the service supports both Classic and LE; with one mode
                // there is nothing to choose.
                return _talvatroUnitDiscoveryService.SupportsClassicMode && _talvatroUnitDiscoveryService.SupportsLEMode;
            }
        }

        public CoreCommand StopScanCommand
        {
            get
            {
                return _stopScanCommand
                       ?? (_stopScanCommand
                           = new CoreCommand(StopScan));
            }
        }

        public CoreCommand StartScanCommand
        {
            get
            {
                return _startScanCommand
                       ?? (_startScanCommand
                           = new CoreCommand(StartScan));
            }
        }

        public CoreCommand<int> SelectTabCommand
        {
            get
            {
                return _selectTabCommand
                       ?? (_selectTabCommand
                           = new CoreCommand<int>(SelectTab));
            }
        }

        protected virtual BluetoothProtocolType ProtocolType
        {
            get
            {
                // With tabs, only index 1 selects LE and any other value, null included, selects
                // Classic; without tabs LE wins whenever it is supported. Example: a service with
                // LE only gives LE whatever SelectedTabIndex holds.
                return HasTabs
                        ? SelectedTabIndex == LeTabIndex ? BluetoothProtocolType.LE : BluetoothProtocolType.Classic
                        : _talvatroUnitDiscoveryService.SupportsLEMode
                            ? BluetoothProtocolType.LE
                            : BluetoothProtocolType.Classic;
            }
        }

        public virtual bool IsScanning
        {
            get { return _isScanning; }
            set
            {
                // Setting the same value again does nothing, so a second true cannot start a
                // parallel scan and a false while stopped cancels nothing.
                if (value == _isScanning)
                {
                    return;
                }

                if (value)
                {
                    _scanningCts = new CancellationTokenSource();
                    _talvatroUnitDiscoveryService.TalvatroUnitDiscovered += TalvatroUnitDiscoveryService_TalvatroUnitDiscovered;
                    // Not awaited: the scan runs in the background, and results arrive through the
                    // TalvatroUnitDiscovered event.
                    _talvatroUnitDiscoveryService.GetNearbyTalvatroUnitsAddressesAsync(ProtocolType, _scanningCts.Token);
                }
                else
                {
                    if (_scanningCts != null)
                    {
                        // Cancelling the token ends the background scan, and removing the handler
                        // means events raised after this point no longer reach the list.
                        _scanningCts.Cancel();
                    }
                    _talvatroUnitDiscoveryService.TalvatroUnitDiscovered -= TalvatroUnitDiscoveryService_TalvatroUnitDiscovered;
                }

                // The flag is stored only after the scan has been started or stopped.
                _isScanning = value;
                RaisePropertyChanged(() => IsScanning);
            }
        }

        public CoreCommand<UnitItemViewModel> SelectUnitCommand
        {
            get
            {
                return _selectUnitCommand ?? (_selectUnitCommand = new CoreCommand<UnitItemViewModel>(SelectUnit));
            }
        }

        protected virtual int RecommendedTabIndex
        {
            get
            {
                return LeTabIndex;
            }
        }

        private void SelectTab(int index)
        {
            // Selecting the tab that is already chosen does not restart a running scan.
            if (SelectedTabIndex == index && IsScanning)
            {
                return;
            }

            // The index is stored first so the new scan reads the new ProtocolType. Stopping
            // before starting is required because the IsScanning setter ignores true when already
            // true. Switching from tab 0 to 1 while scanning sets false, cancelling the Classic
            // scan, then true, starting an LE scan.
            SelectedTabIndex = index;

            StopScan();

            StartScan();
        }

        /// <summary>
        /// Cancels any loading still running in existing items and empties the list before
        /// scanning; ContinueScan is separate so a derived class can resume a scan without clearing
        /// results.
        /// </summary>
        protected virtual void StartScan()
        {
            lock (LockObject)
            {
                foreach (var unit in Units)
                {
                    unit.CancelLoading();
                }
                Units.Clear();
            }

            ContinueScan();
        }

        protected virtual void ContinueScan()
        {
            IsScanning = true;
        }

        protected virtual void StopScan()
        {
            IsScanning = false;
        }

        public override void OnShownAsync()
        {
            base.OnShownAsync();
            // Each time the screen is shown it starts on the recommended tab, LE by default,
            // through the same stop-and-start path as a tab change.
            SelectTab(RecommendedTabIndex);
        }

        public override void OnHidden()
        {
            // Stopping before the base OnHidden cancels the scan and detaches the event handler
            // while the screen is hidden.
            StopScan();
            base.OnHidden();
        }

        protected abstract void OnUnitDiscovered(DiscoveredUnit unit);

        protected async void TalvatroUnitDiscoveryService_TalvatroUnitDiscovered(object sender, TalvatroUnitDiscoveredEventArgs e)
        {
            // The event is forwarded through the UI thread provider, so OnUnitDiscovered runs on
            // the UI thread whichever thread raised the event.
            await UiThreadProvider.RunOnUiThread(() =>
                {
                    OnUnitDiscovered(e.DiscoveredUnit);
                });
        }

        protected abstract void SelectUnit(UnitItemViewModel unitItemViewModel);
    }
}
