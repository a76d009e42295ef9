/*
 * Drives the transmit-power adjustment screen: a scanning list of nearby units, where choosing an
 * adjustable unit opens an adjustment dialog. Navigation passes a job address id, the address of a
 * tracked unit and its Bluetooth mode, which together pick the starting tab and mark the matching
 * item. While scanning, RSSI events are moved to the UI thread, where they create missing items
 * and pass readings to them. On tab 1 a half-second loop re-sorts the list by signal strength.
 * Classic TX values read in the dialog are cached per address, so later items for that address
 * start with them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.TalvatroUnitProtocol.Services;
using GalsaNix.TalvatroUnitProtocol.Services.CommandExecution;
using GalsaNix.TalvatroUnitProtocol.Services.DiscoveryService;
using GalsaNix.Services.Context;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Logs;
using GalsaNix.Services.UiThread;
using GalsaNix.Utils;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.Messenger;
using InstallApp.CoreNew.ViewModels.Messages;
using InstallApp.CoreNew.ViewModels.TestLock;

namespace InstallApp.CoreNew.ViewModels.AdjustTx
{
    public class AdjustTxViewModel : BaseUnitsListViewModel
    {
        private readonly IAppContext _appContext;
        private readonly ITalvatroCommandExecutor _talvatroCommandExecutor;
        private readonly ITalvatroUnitRssiTracker _talvatroUnitRssiTracker;
        private readonly INotificationsManager _messenger;
        private readonly IUnitsManager _unitsManager;
        /// <summary>
        /// Item1 is the Classic max TX value and Item2 the default, keyed by unit address.
        /// </summary>
        private readonly Dictionary<ulong, Tuple<int, int>> _classicTxValuesCache = new Dictionary<ulong, Tuple<int, int>>();
        private CoreCommand _doneCommand;
        private int? _jobAddressId;
        private CancellationTokenSource _orderUnitsCancellationTokenSource;
        private ulong? _trackedBluetoothAddress;
        private BluetoothProtocolType? _trackedUnitProtocolType;

        public AdjustTxViewModel(ILogService logService, IDialogManager dialogManager, IUiThreadProvider uiThreadProvider, INotificationsManager messenger, ITalvatroUnitDiscoveryService talvatroUnitDiscoveryService, ITalvatroUnitRssiTracker talvatroUnitRssiTracker, IUnitsManager unitsManager, ITalvatroCommandExecutor talvatroCommandExecutor, IAppContext appContext)
            : base(logService, dialogManager, uiThreadProvider, talvatroUnitDiscoveryService)
        {
            _messenger = messenger;
            _talvatroUnitRssiTracker = talvatroUnitRssiTracker;
            _unitsManager = unitsManager;
            _talvatroCommandExecutor = talvatroCommandExecutor;
            _appContext = appContext;
        }

        /// <summary>
        /// Expected navigation parameter: the job address id, the tracked unit's address as text,
        /// and its Bluetooth mode.
        /// </summary>
        protected override Type ParameterType => typeof(Tuple<int?, string, BtMode?>);

        public CoreCommand DoneCommand => _doneCommand ?? (_doneCommand = new CoreCommand(Done));

        protected override ResourceManager ResourceManager => Strings.AdjustTX.ResourceManager;

        public override string Title => Strings.AdjustTX.Title;

        protected override int RecommendedTabIndex
        {
            get
            {
                if (_trackedUnitProtocolType == null)
                {
                    return base.RecommendedTabIndex;
                }

                // Classic opens tab 0 and LE tab 1; with no tracked mode the base choice stands.
                return _trackedUnitProtocolType.Value == BluetoothProtocolType.Classic ? 0 : 1;
            }
        }

        public override bool IsScanning
        {
            get => base.IsScanning;
            set
            {
                // The equality guard stops the RSSI handler from being subscribed twice, which
                // would feed every reading twice.
                if (IsScanning == value)
                {
                    return;
                }

                if (value)
                {
                    _talvatroUnitRssiTracker.TalvatroUnitRssiChanged += TalvatroUnitRssiTracker_TalvatroUnitRssiChanged;
                }
                else
                {
                    _talvatroUnitRssiTracker.TalvatroUnitRssiChanged -= TalvatroUnitRssiTracker_TalvatroUnitRssiChanged;
                }

                base.IsScanning = value;
            }
        }

        protected override void ContinueScan()
        {
            base.ContinueScan();

            // Only tab 1, which RecommendedTabIndex pairs with LE, gets the periodic re-sort.
            if (SelectedTabIndex == 1)
            {
                RunUnitListUpdate();
            }
        }

        private async void RunUnitListUpdate()
        {
            // Cancelling the previous source first means at most one sort loop runs at a time.
            _orderUnitsCancellationTokenSource?.Cancel();
            _orderUnitsCancellationTokenSource = new CancellationTokenSource();
            try
            {
                while (true)
                {
                    await Task.Delay(500, _orderUnitsCancellationTokenSource.Token);

                    await UiThreadProvider.RunOnUiThread(() =>
                    {
                        try
                        {
                            lock (LockObject)
                            {
                                // Builds a new collection instead of sorting in place.
                                // OrderByDescending puts null strengths last, because null
                                // compares lowest for int?.
                                Units = new ObservableCollection<UnitItemViewModel>(Units.OrderByDescending(viewModel => ((AdjustTxItemViewModel)viewModel).SignalStrength));
                            }
                        }
                        catch (Exception)
                        {
                        }
                    });
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception)
            {
            }
        }

        protected override void StopScan()
        {
            // The re-sort loop ends along with scanning, and ContinueScan restarts it on tab 1.
            StopUnitListUpdate();
            base.StopScan();
        }

        private void StopUnitListUpdate()
        {
            _orderUnitsCancellationTokenSource?.Cancel();
        }

        protected override void OnUnitDiscovered(DiscoveredUnit unit)
        {
            lock (LockObject)
            {
                // At most one item per address; events for an address already listed add nothing.
                if (Units.All(unitViewModel => unitViewModel.LongBluetoothAddress != unit.BluetoothAddress))
                {
                    // LE items take the TX value that discovery reports. Classic items take cached
                    // values if the address was adjusted before, or nulls otherwise, which leave
                    // HasDetectedTxStrength false. An item is marked tracked when its address
                    // equals the one from navigation.
                    var viewModel = ProtocolType == BluetoothProtocolType.LE
                        ? new AdjustTxItemViewModel(_unitsManager, _appContext, unit.BluetoothAddress, _trackedBluetoothAddress != null && unit.BluetoothAddress == _trackedBluetoothAddress.Value, _jobAddressId, unit.TxValue)
                        : (_classicTxValuesCache.ContainsKey(unit.BluetoothAddress)
                            ? new AdjustTxItemViewModel(_unitsManager, _appContext, unit.BluetoothAddress, _trackedBluetoothAddress != null && unit.BluetoothAddress == _trackedBluetoothAddress.Value, _jobAddressId, _classicTxValuesCache[unit.BluetoothAddress].Item1, _classicTxValuesCache[unit.BluetoothAddress].Item2)
                            : new AdjustTxItemViewModel(_unitsManager, _appContext, unit.BluetoothAddress, _trackedBluetoothAddress != null && unit.BluetoothAddress == _trackedBluetoothAddress.Value, _jobAddressId, null, null));
                    Units.Add(viewModel);
                }
            }
        }

        protected override async void SelectUnit(UnitItemViewModel unitItemViewModel)
        {
            var item = (AdjustTxItemViewModel)unitItemViewModel;
            // Ignores a null selection and any unit whose lookup did not mark it adjustable.
            if (item?.IsAdjustable != true)
            {
                return;
            }

            // Scanning pauses while the dialog is open and resumes afterwards through
            // ContinueScan.
            StopScan();
            await DialogManager.ShowAdjustTxDialogAsync(new AdjustTxDialogViewModel(LogService, DialogManager, _unitsManager, _talvatroCommandExecutor, item));
            // Only Classic values that were actually detected are cached.
            if (ProtocolType == BluetoothProtocolType.Classic && item.HasDetectedTxStrength)
            {
                _classicTxValuesCache[item.LongBluetoothAddress] = Tuple.Create(item.ClassicMaxTxValue, item.ClassicDefaultTxValue);
            }

            ContinueScan();
        }

        private void Done()
        {
            // Tells messenger subscribers the screen is finished, then navigates away.
            _messenger.Publish(new AgjustTxDoneMessage(this));
            NavigateFrom(this);
        }

        protected override void OnNavigatedToAsync(object parameter)
        {
            base.OnNavigatedToAsync(parameter);

            // Without a parameter, the job address, tracked address and tracked protocol all stay
            // null.
            if (parameter == null)
            {
                return;
            }

            var parameters = (Tuple<int?, string, BtMode?>)parameter;
            _jobAddressId = parameters.Item1;
            _trackedBluetoothAddress = parameters.Item2?.ToLongBluetoothAddress();
            // Any other mode leaves the tracked protocol null, so RecommendedTabIndex falls back
            // to the base choice.
            switch (parameters.Item3)
            {
                case BtMode.LE:
                    _trackedUnitProtocolType = BluetoothProtocolType.LE;
                    break;

                case BtMode.CLASSIC:
                case BtMode.DeadboltClassic:
                    _trackedUnitProtocolType = BluetoothProtocolType.Classic;
                    break;
            }
        }

        private async void TalvatroUnitRssiTracker_TalvatroUnitRssiChanged(object sender, TalvatroUnitRssiChangedEventArgs e)
        {
            // Runs on the UI thread because it may add to Units. OnUnitDiscovered first creates
            // the item if the address is new, so the first reading for a new unit is not lost.
            await UiThreadProvider.RunOnUiThread(() =>
            {
                OnUnitDiscovered(e.DiscoveredUnit);
                lock (LockObject)
                {
                    if (!(Units.FirstOrDefault(vm => vm.LongBluetoothAddress == e.DiscoveredUnit.BluetoothAddress) is AdjustTxItemViewModel item))
                    {
                        return;
                    }

                    item.ConsiderNewSignalStrength(e.DiscoveredUnit.Rssi);
                }
            });
        }
    }
}
