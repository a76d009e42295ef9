/*
 * Entry screen for the lock test that combines a list of discovered units with a QR scan. Both
 * routes navigate to TestLockDashboardViewModel with an address and the last scanned code.
 * BluetoothAddress is used only as display text here, holding a QRScan status or the looked-up
 * address. It is not pushed to any dashboard commands.
 */
using System.Linq;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.TalvatroUnitProtocol.Services.DiscoveryService;
using GalsaNix.Services.Logs;
using GalsaNix.Services.UiThread;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.Services.QR;
using InstallApp.CoreNew.Strings;
using GalsaNix.Services.Context;

namespace InstallApp.CoreNew.ViewModels.TestLock
{
    using TestLock = InstallApp.CoreNew.Strings.TestLock;

    /// <summary>
    /// BluetoothAndQRList view model.
    /// </summary>
    public class TestLockAndQRListViewModel : BaseUnitsListViewModel
    {
        readonly IAppContext _appContext;

        readonly IQRScanner _qrScanner;

        readonly IUnitsManager _unitsManager;
        /// <summary>
        /// Holds either a QRScan status text or the address returned by the last lookup.
        /// </summary>
        string _bluetoothAddress;

        /// <summary>
        /// The last scanned code, kept between scans; list selection also forwards it, so a unit
        /// picked after a scan carries that code, and one picked before any scan carries null.
        /// </summary>
        string _code;

        CoreCommand _scanCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="TestLockAndQRListViewModel"/> class.
        /// </summary>
        /// <param name="logService">Log service.</param>
        /// <param name="dialogManager">Dialog manager.</param>
        /// <param name="uiThreadProvider">UI thread service.</param>
        /// <param name="talvatroUnitDiscoveryService">Unit discovery service.</param>
        public TestLockAndQRListViewModel(ILogService logService, IDialogManager dialogManager,
            IUiThreadProvider uiThreadProvider, ITalvatroUnitDiscoveryService talvatroUnitDiscoveryService,
            IQRScanner qrScanner, IAppContext appContext, IUnitsManager unitsManager)
            : base(logService, dialogManager, uiThreadProvider, talvatroUnitDiscoveryService)
        {
            _appContext = appContext;
            _qrScanner = qrScanner;
            _unitsManager = unitsManager;
            SetEmpty();
        }

        public override string Title => TestLock.Title;

        protected override ResourceManager ResourceManager => TestLock.ResourceManager;

        public CoreCommand ScanCommand => _scanCommand ?? (_scanCommand = new CoreCommand(Scan));

        /// <summary>
        /// Declared with new, so only access through this type yields false; access through the
        /// base type sees the base member.
        /// </summary>
        public new bool IsAnyCommandExecuting => false;

        public string BluetoothAddress
        {
            get { return _bluetoothAddress; }
            set
            {
                _bluetoothAddress = value;
                RaisePropertyChanged(nameof(BluetoothAddress));
            }
        }

        private void SetEmpty()
        {
            BluetoothAddress = QRScan.NoQr;
        }

        private void SetUnknown()
        {
            BluetoothAddress = QRScan.Unknown;
        }

        private void SetError()
        {
            BluetoothAddress = QRScan.Error;
        }

        private async void Scan()
        {
            SetEmpty();
            var code = await _qrScanner.ScanAsync(CancellationToken.None);
            // Stored before the emptiness check, so an empty scan also replaces the previously
            // kept code.
            _code = code;
            if (!string.IsNullOrEmpty(code))
            {
                await ParceCodeAsync(code);
            }
            else
            {
                SetEmpty();
            }
        }


        async Task ParceCodeAsync(string code)
        {
            // LoadAsync supplies the cancellation token passed to the lookup.
            await LoadAsync(async (cancellationToken) =>
            {
                try
                {
                    var unit = await _unitsManager.CheckUnitByQrCodeAsync(cancellationToken, code);
                    BluetoothAddress = unit?.BluetoothAddress;
                    // Here _code equals code, because Scan stored it before calling; the address
                    // may be null if no unit came back.
                    NavigateTo<TestLockDashboardViewModel>(
                        System.Tuple.Create<string, string>(BluetoothAddress, _code));
                }
                catch
                {
                    // Any failure, including one thrown by navigation, leaves Error showing and
                    // stays on this screen.
                    SetError();
                }
            });
        }

        protected override void OnUnitDiscovered(DiscoveredUnit unit)
        {
            lock (LockObject)
            {
                // A discovered unit is added only if no existing item's LongBluetoothAddress
                // matches it; holding LockObject makes the check and the add a single step for
                // other code using that lock.
                if (Units.All(unitViewModel => unitViewModel.LongBluetoothAddress != unit.BluetoothAddress))
                {
                    Units.Add(new UnitItemViewModel(unit.BluetoothAddress));
                }
            }
        }

        protected override void SelectUnit(UnitItemViewModel unitItemViewModel)
        {
            // Passes the item's BluetoothAddress, not the LongBluetoothAddress used for
            // de-duplication.
            NavigateTo<TestLockDashboardViewModel>(
                System.Tuple.Create<string, string>(unitItemViewModel.BluetoothAddress, _code));
        }
    }
}
