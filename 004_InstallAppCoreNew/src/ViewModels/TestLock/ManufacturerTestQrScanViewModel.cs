/*
 * Starts a manufacturer test from a QR code. When the screen is shown, a background scan runs, the
 * code is looked up as a unit, and the view model navigates to the manufacturer test dashboard
 * with the address, the code and the unit. BluetoothAddress holds either that address or a QRScan
 * status text (NoQr, Unknown or Error). CheckAndScan acts as a toggle: from NoQr it sets Unknown
 * and scans, and from any other value it resets to NoQr. A ServerException during the lookup shows
 * its message in a dialog, and other failures show Error.
 */
using System;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.Services.Context;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Server;
using InstallApp.CoreNew.Services;
using InstallApp.CoreNew.ViewModels.Dashboard;
using InstallApp.CoreNew.ViewModels.DahboardCommands;
using InstallApp.CoreNew.Services.QR;
using GalsaNix.Services.Models;
using InstallApp.CoreNew.Strings;


namespace InstallApp.CoreNew.ViewModels.TestLock
{
    /// <summary>
    /// QRScan ViewModel.
    /// </summary>
    public class ManufacturerTestQrScanViewModel : BaseDashboardViewModel
    {
        /// <summary>
        /// The application context.
        /// </summary>
        readonly IAppContext _appContext;

        /// <summary>
        /// The QR scanner.
        /// </summary>
        readonly IQRScanner _qrScanner;

        /// <summary>
        /// Units manager.
        /// </summary>
        readonly IUnitsManager _unitsManager;
        /// <summary>
        /// Holds either a unit address or a QRScan status text, and CheckAndScan compares it with
        /// NoQr to decide whether to scan.
        /// </summary>
        string _bluetoothAddress;
        /// <summary>
        /// Invoked through ?. after a lookup, so while it is null that step does nothing.
        /// </summary>
        private DashboardCommand _openOnlineByQrDashboardCommand;

        CoreCommand _scanCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManufacturerTestQrScanViewModel"/> class.
        /// </summary>
        /// <param name="logService">Log service.</param>
        /// <param name="dialogManager">Dialog manager.</param>
        public ManufacturerTestQrScanViewModel(ILogService logService, IDialogManager dialogManager, IQRScanner qrScanner, IAppContext appContext, IUnitsManager unitsNamager)
            : base(logService, dialogManager)
        {
            _qrScanner = qrScanner;
            _appContext = appContext;
            _unitsManager = unitsNamager;

            // Starting in NoQr makes the first CheckAndScan, started from OnShownAsync, begin a
            // scan.
            SetEmpty();
        }

        protected override ResourceManager ResourceManager => QRScan.ResourceManager;

        public override string Title => QRScan.Title;

        public string BluetoothAddress
        {
            get { return _bluetoothAddress; }
            set
            {
                _bluetoothAddress = value;
                RaisePropertyChanged(nameof(BluetoothAddress));
            }
        }

        /// <summary>
        /// Created on first access and then reused, so bindings always see the same command
        /// instance.
        /// </summary>
        public CoreCommand ScanCommand => _scanCommand ?? (_scanCommand = new CoreCommand(Scan));

        protected override void CreateDashboardCommands()
        {
        }

        /// <summary>
        /// Resets to the "no QR" state. This is the only state in which CheckAndScan starts a scan.
        /// Each OnlineByQr command has its address and code cleared, then re-evaluates whether it is
        /// enabled.
        /// </summary>
        private void SetEmpty()
        {
            BluetoothAddress = QRScan.NoQr;
            foreach (var dashboardCommand in DashboardCommands.Where(c => c is OnlineByQrDashboardCommand))
            {
                ((OnlineByQrDashboardCommand) dashboardCommand).BluetoothAddress = "";
                ((OnlineByQrDashboardCommand) dashboardCommand).QR = "";
                dashboardCommand.RaiseIsEnabledChanged();
            }
        }

        /// <summary>
        /// Set by CheckAndScan before scanning and by the fallback lookup, so Unknown is what shows
        /// while either one runs.
        /// </summary>
        private void SetUnknown()
        {
            BluetoothAddress = QRScan.Unknown;
            foreach (var dashboardCommand in DashboardCommands.Where(c => c is OnlineByQrDashboardCommand))
            {
                ((OnlineByQrDashboardCommand)dashboardCommand).BluetoothAddress = "";
                ((OnlineByQrDashboardCommand) dashboardCommand).QR = "";
                dashboardCommand.RaiseIsEnabledChanged();
            }
        }

        private void SetError()
        {
            BluetoothAddress = QRScan.Error;
            foreach (var dashboardCommand in DashboardCommands.Where(c => c is OnlineByQrDashboardCommand))
            {
                ((OnlineByQrDashboardCommand) dashboardCommand).BluetoothAddress = "";
                ((OnlineByQrDashboardCommand) dashboardCommand).QR = "";
                dashboardCommand.RaiseIsEnabledChanged();
            }
        }

        /// <summary>
        /// Wraps CheckAndScan so it can serve as the command's action; the command does not wait
        /// for it, so a second press can start while a scan is still running.
        /// </summary>
        private async void Scan()
        {
            await CheckAndScan();
        }

        private async Task ParceCodeAsync(string code)
        {
            try
            {
                try
                {
                    // Uses no cancellation; a null unit gives a null BluetoothAddress, and that
                    // null is what gets passed on.
                    var unit = await _unitsManager.CheckUnitByQrCodeAsync(CancellationToken.None, code);
                    BluetoothAddress = unit?.BluetoothAddress;
                    // Address, raw code and unit, which may be null, travel to the dashboard as
                    // one tuple.
                    NavigateTo<ManufacturerTestDashboardViewModel>(
                        Tuple.Create<string, string, Unit>(_bluetoothAddress, code, unit));
                    // Resetting to NoQr here means the next CheckAndScan starts a fresh scan.
                    SetEmpty();
                }
                catch (Exception ex)
                {
                    // The dialog replaces the Error state, so the screen keeps the Unknown text
                    // that CheckAndScan set before scanning.
                    if (ex is ServerException)
                    {
                        DialogManager.ShowOkMessage(ex.Message);
                    }
                    else
                    {
                        SetError();
                    }
                }
            }
            catch (Exception)
            {
                // Reached only if the inner catch's own handling throws; the lookup is then
                // retried through LoadAsync with its cancellation token.
                SetUnknown();
                await LoadAsync(async (cancellationToken) =>
                {
                    try
                    {
                        var unit = await _unitsManager.CheckUnitByQrCodeAsync(cancellationToken, code);
                        BluetoothAddress = unit?.BluetoothAddress;
                        foreach (var dashboardCommand in DashboardCommands.Where(c => c is OnlineByQrDashboardCommand))
                        {
                            ((OnlineByQrDashboardCommand) dashboardCommand).BluetoothAddress = _bluetoothAddress;
                        }
                    }
                    catch
                    {
                        SetError();
                    }
                });
            }

            // Runs after every outcome, including a successful navigation followed by SetEmpty, so
            // the commands end up holding the code again after that reset.
            foreach (var dashboardCommand in DashboardCommands.Where(c => c is OnlineByQrDashboardCommand))
            {
                ((OnlineByQrDashboardCommand) dashboardCommand).QR = code;
                dashboardCommand.RaiseIsEnabledChanged();
            }

            // The automatic open runs only when no permission is Contractor; because All is true
            // on an empty list, a user with no permissions gets it too.
            if (_appContext.SecurityConfig.Permissions.All(
                    permission => permission.Type != PermissionType.Contractor))
            {
                _openOnlineByQrDashboardCommand?.Command.Execute(null);
            }
        }

        protected override void OnNavigatedToAsync(object parameter)
        {
            base.OnNavigatedToAsync(parameter);
        }

        public override void OnShownAsync()
        {
            base.OnShownAsync();
            // Runs on a thread-pool task without being awaited, so showing the screen never waits
            // for the scan.
            System.Threading.Tasks.Task.Run(CheckAndScan);
        }

        async Task CheckAndScan()
        {
            // Example: with "NoQr" showing, a scan starts; with Unknown, Error or an address
            // showing, the call only resets to NoQr.
            if (QRScan.NoQr.Equals(BluetoothAddress))
            {
                SetUnknown();
                string code = await _qrScanner.ScanAsync(CancellationToken.None);
                if (!string.IsNullOrEmpty(code))
                {
                    await ParceCodeAsync(code);
                }
            }
            else
            {
                SetEmpty();
            }
        }

    }
}
